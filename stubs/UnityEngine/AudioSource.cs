// Stand-in for Unity's UnityEngine.AudioSource (the engine is not rebuilt).
namespace UnityEngine
{
    /// <summary>Plain data: no sound is made; playing lasts until Stop.</summary>
    public class AudioSource : Behaviour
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
