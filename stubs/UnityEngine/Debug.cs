// Stand-in of the Unity engine: Debug writes its lines through EngineLoop.log (the player prints them).
using System;

namespace UnityEngine
{
    public enum LogType { Error, Warning, Log, Exception }

    public static class Debug
    {
        public static void Log(object message) { EngineLoop.log(LogType.Log, Convert.ToString(message)); }
        public static void LogWarning(object message) { EngineLoop.log(LogType.Warning, Convert.ToString(message)); }
        public static void LogError(object message) { EngineLoop.log(LogType.Error, Convert.ToString(message)); }
        public static void LogException(Exception exception) { EngineLoop.log(LogType.Exception, exception.ToString()); }
    }
}
