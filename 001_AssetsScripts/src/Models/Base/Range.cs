namespace Assets.Scripts.Models.Base
{
    /// <summary>
    /// A pair of whole-number bounds.
    /// </summary>
    public class Range
    {
        public int Min;
        public int Max;

        public Range(int min, int max)
        {
            Min = min;
            Max = max;
        }
    }
}
