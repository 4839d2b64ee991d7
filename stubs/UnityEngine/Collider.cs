// Stand-in for Unity's UnityEngine.Collider (the engine is not rebuilt).
namespace UnityEngine
{
    /// <summary>
    /// Base of the colliders that Physics.Raycast and CharacterController.Move test. A plain
    /// Collider is a point at its transform's position.
    /// </summary>
    public class Collider : Component
    {
        private bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            set { _enabled = value; }
        }

        public bool isTrigger { get; set; }

        /// <summary>The world-space axis-aligned box.</summary>
        public virtual Bounds bounds
        {
            get { return new Bounds(transform.position, Vector3.zero); }
        }

        internal virtual bool Intersect(Ray ray, out float distance)
        {
            return Physics.IntersectBox(ray, bounds, out distance);
        }

        internal virtual bool Overlaps(Bounds box)
        {
            var a = bounds;
            return a.Min.x <= box.Max.x && a.Max.x >= box.Min.x && a.Min.y <= box.Max.y && a.Max.y >= box.Min.y && a.Min.z <= box.Max.z && a.Max.z >= box.Min.z;
        }

        internal virtual Vector3 ClosestPoint(Vector3 point)
        {
            var min = bounds.Min;
            var max = bounds.Max;
            return new Vector3(Mathf.Clamp(point.x, min.x, max.x), Mathf.Clamp(point.y, min.y, max.y), Mathf.Clamp(point.z, min.z, max.z));
        }

        /// <summary>World box of a local box (center, size) under this transform's position, rotation and scale.</summary>
        internal Bounds WorldBox(Vector3 center, Vector3 size)
        {
            var scale = Vector3.one;
            for (var t = transform; t != null; t = t.parent)
            {
                var s = t.localScale;
                scale = new Vector3(scale.x * s.x, scale.y * s.y, scale.z * s.z);
            }
            var offset = new Vector3(center.x * scale.x, center.y * scale.y, center.z * scale.z);
            var worldSize = new Vector3(System.Math.Abs(size.x * scale.x), System.Math.Abs(size.y * scale.y), System.Math.Abs(size.z * scale.z));
            return new Bounds(transform.position + transform.TransformDirection(offset), worldSize);
        }
    }
}
