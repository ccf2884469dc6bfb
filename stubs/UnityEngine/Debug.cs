// Stand-in for UnityEngine.Debug (Unity engine): log messages written to the console.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        // Stand-in own: hosts and tests set this to false to silence the log.
        public static bool writeToConsole = true;

        public static void Log(object message) { Write("", message); }
        public static void LogWarning(object message) { Write("Warning: ", message); }
        public static void LogError(object message) { Write("Error: ", message); }

        static void Write(string prefix, object message)
        {
            if (writeToConsole) Console.Out.WriteLine(prefix + (message == null ? "Null" : message.ToString()));
        }
    }
}
