// Stand-in for UnityEngine.Debug: writes the game's log lines to the console.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        static readonly object _lock = new object();

        static void Write(string level, object message)
        {
            lock (_lock) Console.WriteLine("[" + level + "] " + message);
        }

        public static void Log(object message) { Write("Log", message); }

        public static void LogWarning(object message) { Write("Warning", message); }

        public static void LogError(object message) { Write("Error", message); }

        public static void LogException(Exception exception) { Write("Exception", exception); }

        /// <summary>
        /// Context is ignored here; Unity links the console entry to it.
        /// </summary>
        public static void LogException(Exception exception, Object context) { Write("Exception", exception); }
    }
}
