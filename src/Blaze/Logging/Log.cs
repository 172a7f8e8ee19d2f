/*
 * A named logger that prefixes every message with its level and name. It routes messages to
 * UnityEngine.Debug: Error and above as errors, Warn as warnings, everything else as plain log
 * lines. The formatted text is built outside the lock, and only the write is serialized.
 */
using System;

namespace Blaze.Logging
{
    /// <summary>
    /// A named logger. Writes through UnityEngine.Debug, tagged with the logger's type name;
    /// safe to call from any thread (the updater thread and socket callbacks log).
    /// </summary>
    public class Log
    {
        /// <summary>
        /// Static, so every logger shares one lock and their writes never interleave.
        /// </summary>
        private static readonly object mLock = new object();

        public string Name { get; private set; }

        public Log(string name)
        {
            Name = name;
        }

        public void Verbose(string message) { write(LogLevel.Verbose, message); }

        public void Debug(string message) { write(LogLevel.Debug, message); }

        public void DebugFormat(string format, params object[] args) { write(LogLevel.Debug, string.Format(format, args)); }

        public void Info(string message) { write(LogLevel.Info, message); }

        public void Warn(string message) { write(LogLevel.Warn, message); }

        public void Error(string message) { write(LogLevel.Error, message); }

        public void ErrorFormat(string format, params object[] args) { write(LogLevel.Error, string.Format(format, args)); }

        private void write(LogLevel level, string message)
        {
            // Level Warn and name "Worker" give "[Warn] Worker: message".
            var text = string.Format("[{0}] {1}: {2}", level, Name, message);
            lock (mLock)
            {
                // Relies on enum order, so any level ranked at or above Error is logged as an
                // error.
                if (level >= LogLevel.Error)
                    UnityEngine.Debug.LogError(text);
                else if (level == LogLevel.Warn)
                    UnityEngine.Debug.LogWarning(text);
                else
                    UnityEngine.Debug.Log(text);
            }
        }
    }
}
