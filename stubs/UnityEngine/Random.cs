// Stand-in for Unity's UnityEngine.Random (the engine is not rebuilt).
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random _random = new System.Random();

        public static Vector2 insideUnitCircle
        {
            get
            {
                while (true)
                {
                    var p = new Vector2(Range(-1f, 1f), Range(-1f, 1f));
                    if (p.sqrMagnitude <= 1f)
                        return p;
                }
            }
        }

        public static Vector3 insideUnitSphere
        {
            get
            {
                while (true)
                {
                    var p = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                    if (p.sqrMagnitude <= 1f)
                        return p;
                }
            }
        }

        public static void InitState(int seed)
        {
            _random = new System.Random(seed);
        }

        /// <summary>A float from min to max, both included.</summary>
        public static float Range(float min, float max)
        {
            return min + (max - min) * (_random.Next(0x1000001) / (float)0x1000000);
        }

        /// <summary>An int from min up to, not including, max.</summary>
        public static int Range(int min, int max)
        {
            return _random.Next(min, max);
        }
    }
}
