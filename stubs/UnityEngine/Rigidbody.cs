// Stand-in for Unity's UnityEngine.Rigidbody (the engine is not rebuilt).
namespace UnityEngine
{
    /// <summary>Bodies are not moved; the frame loop tells a body's object when its collider meets another (Physics.Step).</summary>
    public class Rigidbody : Component
    {
        public Rigidbody()
        {
            useGravity = true;
        }

        public bool isKinematic { get; set; }

        public bool useGravity { get; set; }

        internal System.Collections.Generic.HashSet<Collider> Contacts = new System.Collections.Generic.HashSet<Collider>();
    }
}
