// Stand-in for Unity's UnityEngine.QualitySettings (the engine is not rebuilt).
namespace UnityEngine
{
    /// <summary>Unity's six default quality levels; the chosen level is only remembered.</summary>
    public static class QualitySettings
    {
        private static readonly string[] _names = { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };
        private static int _level = _names.Length - 1;

        public static string[] names
        {
            get { return (string[])_names.Clone(); }
        }

        public static int GetQualityLevel()
        {
            return _level;
        }

        public static void SetQualityLevel(int index)
        {
            SetQualityLevel(index, true);
        }

        public static void SetQualityLevel(int index, bool applyExpensiveChanges)
        {
            _level = index;
        }
    }
}
