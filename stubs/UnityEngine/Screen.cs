// Stand-in for Unity's UnityEngine.Screen (the engine is not rebuilt).
namespace UnityEngine
{
    /// <summary>A screen size in pixels, settable by the stand-in's user.</summary>
    public static class Screen
    {
        static Screen()
        {
            width = 1920;
            height = 1080;
        }

        public static int width { get; set; }

        public static int height { get; set; }
    }
}
