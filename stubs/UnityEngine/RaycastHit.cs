// Stand-in for Unity's UnityEngine.RaycastHit (the engine is not rebuilt).
namespace UnityEngine
{
    public struct RaycastHit
    {
        public Collider collider { get; internal set; }

        public Vector3 point { get; set; }

        internal float Distance;
    }
}
