// Stand-in for Unity's UnityEngine.UI namespace (imported by the game, none of its types used).
namespace UnityEngine.UI
{
    internal static class Placeholder
    {
    }
}
