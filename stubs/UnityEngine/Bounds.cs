// Stand-in for Unity's UnityEngine.Bounds (the engine is not rebuilt).
namespace UnityEngine
{
    /// <summary>An axis-aligned box given by its center and full size.</summary>
    public struct Bounds
    {
        public Bounds(Vector3 center, Vector3 size)
        {
            this.center = center;
            this.size = size;
        }

        public Vector3 center { get; set; }

        public Vector3 size { get; set; }

        internal Vector3 Min
        {
            get { return center - size * 0.5f; }
        }

        internal Vector3 Max
        {
            get { return center + size * 0.5f; }
        }
    }
}
