// Stand-in for Unity's UnityEngine.Application and RuntimePlatform (the engine is not rebuilt).
namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXPlayer = 1,
        IPhonePlayer = 8,
        LinuxPlayer = 13
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        /// <summary>Raised by every Debug.Log/LogWarning/LogError/LogException.</summary>
        public static event LogCallback logMessageReceived;

        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.LinuxPlayer; }
        }

        public static string persistentDataPath
        {
            get { return Engine.DataPath; }
        }

        /// <summary>Saves PlayerPrefs, as Unity does on quit, and asks the frame loop to stop.</summary>
        public static void Quit()
        {
            PlayerPrefs.Save();
            Engine.QuitRequested = true;
        }

        internal static void ClearLogHandlers()
        {
            logMessageReceived = null;
        }

        internal static void RaiseLogMessage(string condition, string stackTrace, LogType type)
        {
            LogCallback callback = logMessageReceived;
            if (callback != null)
            {
                callback(condition, stackTrace, type);
            }
        }
    }
}
