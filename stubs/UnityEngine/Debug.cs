// Stand-in for the Unity engine (UnityEngine): Debug, the log. Log goes to standard output;
// LogWarning and LogError (and script exceptions) go to standard error, each prefixed.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Out.WriteLine(Text(message));
        }

        public static void LogWarning(object message)
        {
            Console.Error.WriteLine("Warning: " + Text(message));
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine("Error: " + Text(message));
        }

        internal static void LogException(Exception exception)
        {
            Console.Error.WriteLine("Exception: " + exception);
        }

        private static string Text(object message)
        {
            return message == null ? "Null" : message.ToString();
        }
    }
}
