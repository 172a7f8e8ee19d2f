// Stand-in for UnityEngine.Debug (Unity engine, not available here): writes to the console and keeps the last lines for a host or test to read.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static partial class Debug
    {
        private static readonly object mLock = new object();
        private static readonly List<string> mLines = new List<string>();

        /// <summary>Stand-in only: the lines written so far, "Log: ...", "Warning: ...", "Error: ...".</summary>
        public static string[] Lines
        {
            get { lock (mLock) return mLines.ToArray(); }
        }

        public static void Log(object message) { write("Log", message); }

        public static void LogWarning(object message) { write("Warning", message); }

        public static void LogError(object message) { write("Error", message); }

        private static void write(string kind, object message)
        {
            var line = kind + ": " + message;
            lock (mLock)
            {
                mLines.Add(line);
                if (mLines.Count > 1000)
                    mLines.RemoveAt(0);
            }
            Console.Error.WriteLine(line);
        }
    }
}
