// Stand-in for Unity's UnityEngine.Collision and UnityEngine.ContactPoint (the engine is not rebuilt).
namespace UnityEngine
{
    /// <summary>What OnCollisionEnter receives; made by whoever sends the message.</summary>
    public class Collision
    {
        public Collision(params ContactPoint[] contacts)
        {
            this.contacts = contacts;
        }

        public ContactPoint[] contacts { get; private set; }
    }

    public struct ContactPoint
    {
        public ContactPoint(Vector3 point, Vector3 normal)
        {
            this.point = point;
            this.normal = normal;
        }

        public Vector3 point { get; private set; }

        public Vector3 normal { get; private set; }
    }
}
