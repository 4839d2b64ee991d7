// Stand-in for Unity's UnityEngine.Time (the engine is not rebuilt).
namespace UnityEngine
{
    /// <summary>Game time, advanced by Engine.Tick.</summary>
    public static class Time
    {
        public static float deltaTime { get; private set; }

        public static float smoothDeltaTime { get; private set; }

        public static float time
        {
            get { return (float)_time; }
        }

        public static int frameCount { get; private set; }

        private static double _time;

        /// <summary>Game time summed in double, so waits of whole seconds end on the expected frame.</summary>
        internal static double timeExact
        {
            get { return _time; }
        }

        internal static void Advance(float delta)
        {
            deltaTime = delta;
            smoothDeltaTime = frameCount == 0 ? delta : smoothDeltaTime + (delta - smoothDeltaTime) * 0.2f;
            _time += delta;
            frameCount++;
        }

        internal static void Reset()
        {
            deltaTime = 0f;
            smoothDeltaTime = 0f;
            _time = 0.0;
            frameCount = 0;
        }
    }
}
