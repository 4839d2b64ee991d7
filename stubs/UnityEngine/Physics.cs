// Stand-in for Unity's UnityEngine.Physics (the engine is not rebuilt).
using System;

namespace UnityEngine
{
    /// <summary>
    /// Raycasts test the enabled colliders of active objects, each as its world-space axis-aligned
    /// box (a TerrainCollider as the flat ground of the active Terrain). A collider whose box holds
    /// the ray's origin is not hit.
    /// </summary>
    public static class Physics
    {
        static Physics()
        {
            gravity = new Vector3(0f, -9.81f, 0f);
        }

        public static Vector3 gravity { get; set; }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            return Raycast(ray, out hitInfo, float.PositiveInfinity);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            return Cast(ray, out hitInfo, maxDistance, null, false);
        }

        /// <summary>
        /// Nearest hit within maxDistance, skipping colliders under ignoreRoot and, if asked,
        /// triggers.
        /// </summary>
        internal static bool Cast(Ray ray, out RaycastHit hitInfo, float maxDistance, Transform ignoreRoot, bool ignoreTriggers)
        {
            hitInfo = new RaycastHit();
            var found = false;
            foreach (var collider in Object.FindObjectsOfType<Collider>())
            {
                if (!collider.enabled || !collider.gameObject.activeInHierarchy)
                    continue;
                if (ignoreTriggers && collider.isTrigger)
                    continue;
                if (ignoreRoot != null && IsUnder(collider.transform, ignoreRoot))
                    continue;
                float distance;
                if (!collider.Intersect(ray, out distance) || distance > maxDistance)
                    continue;
                if (found && distance >= hitInfo.Distance)
                    continue;
                hitInfo.collider = collider;
                hitInfo.Distance = distance;
                hitInfo.point = ray.origin + ray.direction * distance;
                found = true;
            }
            return found;
        }

        /// <summary>Distance along the ray to where it enters the box; false if it misses or starts inside.</summary>
        internal static bool IntersectBox(Ray ray, Bounds box, out float distance)
        {
            distance = 0f;
            var min = box.Min;
            var max = box.Max;
            var near = float.NegativeInfinity;
            var far = float.PositiveInfinity;
            for (var axis = 0; axis < 3; axis++)
            {
                var o = Axis(ray.origin, axis);
                var d = Axis(ray.direction, axis);
                var lo = Axis(min, axis);
                var hi = Axis(max, axis);
                if (d == 0f)
                {
                    if (o < lo || o > hi)
                        return false;
                    continue;
                }
                var t1 = (lo - o) / d;
                var t2 = (hi - o) / d;
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            if (near > far || near < 0f)
                return false;
            distance = near;
            return true;
        }

        private static float Axis(Vector3 v, int axis)
        {
            return axis == 0 ? v.x : axis == 1 ? v.y : v.z;
        }

        private static bool IsUnder(Transform t, Transform root)
        {
            for (; t != null; t = t.parent)
            {
                if (t == root)
                    return true;
            }
            return false;
        }
    }
}
