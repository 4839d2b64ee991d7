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

        /// <summary>
        /// Run by the frame loop after Update: the collider of each non-kinematic body that comes to
        /// overlap another non-trigger collider sends OnCollisionEnter to the body's object.
        /// </summary>
        internal static void Step()
        {
            foreach (var body in Object.FindObjectsOfType<Rigidbody>())
            {
                var own = body.GetComponent<Collider>();
                var touching = new System.Collections.Generic.HashSet<Collider>();
                if (!body.isKinematic && own != null && own.enabled && !own.isTrigger && body.gameObject.activeInHierarchy)
                {
                    foreach (var other in Object.FindObjectsOfType<Collider>())
                    {
                        if (!other.enabled || other.isTrigger || !other.gameObject.activeInHierarchy || IsUnder(other.transform, body.transform) || !other.Overlaps(own.bounds))
                            continue;
                        touching.Add(other);
                        if (!body.Contacts.Contains(other))
                            Enter(body.gameObject, own.bounds.center, other);
                    }
                }
                body.Contacts = touching;
            }
        }

        /// <summary>The contact is the point of the other collider nearest the body's centre.</summary>
        private static void Enter(GameObject go, Vector3 center, Collider other)
        {
            var point = other.ClosestPoint(center);
            var normal = center - point;
            var collision = new Collision(new ContactPoint(point, normal == Vector3.zero ? Vector3.up : normal.normalized));
            foreach (var component in go._components.ToArray())
            {
                var behaviour = component as MonoBehaviour;
                if ((object)behaviour != null && !behaviour._destroyed && behaviour.enabled)
                    Engine.SendMessage(behaviour, "OnCollisionEnter", collision);
            }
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
