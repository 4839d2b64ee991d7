// Stand-in for Unity's UnityEngine.TerrainCollider (the engine is not rebuilt).
namespace UnityEngine
{
    /// <summary>The flat ground of the active Terrain, without edges: a ray hits it where it crosses the ground height from above.</summary>
    public class TerrainCollider : Collider
    {
        public override Bounds bounds
        {
            get
            {
                var center = transform.position;
                center.y = GroundHeight();
                return new Bounds(center, Vector3.zero);
            }
        }

        internal float GroundHeight()
        {
            var terrain = Terrain.activeTerrain;
            return terrain != null ? terrain.transform.position.y + terrain.SampleHeight(transform.position) : transform.position.y;
        }

        internal override bool Overlaps(Bounds box)
        {
            return box.Min.y <= GroundHeight();
        }

        internal override Vector3 ClosestPoint(Vector3 point)
        {
            return new Vector3(point.x, GroundHeight(), point.z);
        }

        internal override bool Intersect(Ray ray, out float distance)
        {
            distance = 0f;
            var height = GroundHeight();
            if (ray.direction.y >= 0f || ray.origin.y < height)
                return false;
            distance = (height - ray.origin.y) / ray.direction.y;
            return true;
        }
    }
}
