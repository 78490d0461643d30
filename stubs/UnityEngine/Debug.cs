// Stand-in for Unity: Debug (log lines to standard error); leaves out the console window, stack traces
// and the context object's highlighting.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.Error.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine("Error: " + message);
        }

        public static void LogError(object message, Object context)
        {
            LogError(message);
        }

        /// Pauses the editor in Unity; nothing here.
        public static void Break()
        {
        }
    }
}
