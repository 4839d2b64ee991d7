// Stand-in for Unity's legacy UnityEngine.Animation (the engine is not rebuilt).
namespace UnityEngine
{
    /// <summary>Has no clips and moves nothing: Play remembers the named animation as playing.</summary>
    public class Animation : Behaviour
    {
        private string _playing;

        public bool isPlaying
        {
            get { return _playing != null; }
        }

        public bool Play(string animation)
        {
            _playing = animation;
            return true;
        }

        public bool IsPlaying(string name)
        {
            return _playing == name;
        }
    }
}
