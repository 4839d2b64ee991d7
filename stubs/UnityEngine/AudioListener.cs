// Stand-in for Unity's UnityEngine.AudioListener (the engine is not rebuilt).
namespace UnityEngine
{
    /// <summary>Nothing is heard; only enabled (from Behaviour) is used.</summary>
    public class AudioListener : Behaviour
    {
    }
}
