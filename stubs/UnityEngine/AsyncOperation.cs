// Stand-in for Unity's UnityEngine.AsyncOperation (the engine is not rebuilt).
namespace UnityEngine
{
    /// <summary>A scene load in progress: progress rises by 0.3 a frame up to 0.9, then the load happens and isDone turns true.</summary>
    public class AsyncOperation : YieldInstruction
    {
        internal int _steps;

        public bool isDone { get; internal set; }

        public float progress { get; internal set; }
    }
}
