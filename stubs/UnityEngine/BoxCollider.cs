// Stand-in for Unity's UnityEngine.BoxCollider (the engine is not rebuilt).
namespace UnityEngine
{
    /// <summary>A box given in local space by center and size; its bounds ignore the rotation of the box itself.</summary>
    public class BoxCollider : Collider
    {
        public BoxCollider()
        {
            size = Vector3.one;
        }

        public Vector3 center { get; set; }

        public Vector3 size { get; set; }

        public override Bounds bounds
        {
            get { return WorldBox(center, size); }
        }
    }
}
