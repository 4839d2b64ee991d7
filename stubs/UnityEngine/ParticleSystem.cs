// Stand-in for Unity's UnityEngine.ParticleSystem (the engine is not rebuilt).
namespace UnityEngine
{
    /// <summary>Plain data: no particles are drawn; playing lasts until Stop.</summary>
    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }
}
