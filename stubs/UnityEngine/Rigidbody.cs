// Stand-in for Unity's UnityEngine.Rigidbody (the engine is not rebuilt).
namespace UnityEngine
{
    /// <summary>Plain data: bodies are not simulated.</summary>
    public class Rigidbody : Component
    {
        public Rigidbody()
        {
            useGravity = true;
        }

        public bool isKinematic { get; set; }

        public bool useGravity { get; set; }
    }
}
