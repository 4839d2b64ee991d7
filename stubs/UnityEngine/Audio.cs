// Stand-in for Unity's UnityEngine.Audio namespace (imported by the game, none of its types used).
namespace UnityEngine.Audio
{
    internal static class Placeholder
    {
    }
}
