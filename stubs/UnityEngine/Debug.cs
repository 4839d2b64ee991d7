// Stand-in for Unity's UnityEngine.Debug and LogType: the log goes to the console and to Application.logMessageReceived (the engine is not rebuilt).
using System;

namespace UnityEngine
{
    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
            Application.RaiseLogMessage(Convert.ToString(message), "", LogType.Log);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
            Application.RaiseLogMessage(Convert.ToString(message), "", LogType.Warning);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine("Error: " + message);
            Application.RaiseLogMessage(Convert.ToString(message), Environment.StackTrace, LogType.Error);
        }

        public static void LogException(Exception exception)
        {
            Console.Error.WriteLine("Exception: " + exception);
            Application.RaiseLogMessage(exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "", LogType.Exception);
        }

        /// <summary>Draws only in the editor's scene view; a player build draws nothing.</summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration)
        {
        }
    }
}
