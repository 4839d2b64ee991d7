// Stand-in for Unity's UnityEngine.CharacterController (the engine is not rebuilt).
namespace UnityEngine
{
    /// <summary>
    /// A capsule (as its box) that Move carries over the ground: the feet stop on the first
    /// non-trigger collider below them (terrain or box tops up to stepOffset above the feet).
    /// Walls are not blocked.
    /// </summary>
    public class CharacterController : Collider
    {
        public CharacterController()
        {
            height = 2f;
            radius = 0.5f;
            stepOffset = 0.3f;
        }

        public Vector3 center { get; set; }

        public float height { get; set; }

        public float radius { get; set; }

        public float stepOffset { get; set; }

        public bool isGrounded { get; private set; }

        public override Bounds bounds
        {
            get { return WorldBox(center, new Vector3(radius * 2f, height, radius * 2f)); }
        }

        public CollisionFlags Move(Vector3 motion)
        {
            var feet = bounds.Min.y;
            var target = transform.position + motion;
            var newFeet = feet + motion.y;
            var probe = new Ray(new Vector3(target.x, System.Math.Max(feet, newFeet) + stepOffset, target.z), Vector3.down);
            RaycastHit hit;
            isGrounded = false;
            if (Physics.Cast(probe, out hit, float.PositiveInfinity, transform, true) && hit.point.y >= newFeet)
            {
                target.y += hit.point.y - newFeet;
                isGrounded = true;
            }
            transform.position = target;
            return isGrounded ? CollisionFlags.Below : CollisionFlags.None;
        }
    }
}
