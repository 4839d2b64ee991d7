namespace Assets.Scripts.Utility
{
    public static class FloatExtensions
    {
        /// <summary>
        /// Whether the value lies between min and max, the bounds counting only when inclusive.
        /// </summary>
        public static bool InRange(this float value, float min, float max, bool inclusive)
        {
            if (inclusive)
            {
                return value >= min && value <= max;
            }
            return value > min && value < max;
        }
    }
}
