// Stand-in for UnityEngine.Debug (Unity engine): the game's log, written to the console.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }

        internal static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }
    }
}
