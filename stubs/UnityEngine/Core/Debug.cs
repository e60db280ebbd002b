// Stand-in for Unity's UnityEngine.Debug, written for this game; not Unity's code.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Writes the log to standard output.
    /// </summary>
    public static class Debug
    {
        public static bool developerConsoleVisible { get; set; }

        public static void Log(object message)
        {
            Console.Out.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.Out.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.Out.WriteLine("Error: " + message);
        }

        public static void LogException(Exception exception)
        {
            Console.Out.WriteLine("Exception: " + exception);
        }
    }
}
