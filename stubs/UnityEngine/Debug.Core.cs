// Stand-in for UnityEngine.Debug (Unity engine, not available here): the overloads with a context object, formats and exceptions.
using System;

namespace UnityEngine
{
    public static partial class Debug
    {
        public static void Log(object message, Object context) { Log(message); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogException(Exception exception) { LogError(exception); }
    }
}
