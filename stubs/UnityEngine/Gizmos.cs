// Stand-in for Unity's UnityEngine.Gizmos (the engine is not rebuilt).
namespace UnityEngine
{
    /// <summary>Editor-only drawing: there is no editor view, so the shapes are not drawn.</summary>
    public static class Gizmos
    {
        public static Color color { get; set; }

        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }

        public static void DrawWireSphere(Vector3 center, float radius)
        {
        }
    }
}
