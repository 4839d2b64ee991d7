// Stand-in for Unity's UnityEngine.Light (the engine is not rebuilt).
namespace UnityEngine
{
    /// <summary>Plain data: nothing is lit.</summary>
    public class Light : Behaviour
    {
        public Light()
        {
            color = Color.white;
        }

        public Color color { get; set; }
    }
}
