// Stand-in for Unity's API: UnityEngine.Debug; the log goes to standard error.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Write("Log", message);
        }

        public static void LogWarning(object message)
        {
            Write("Warning", message);
        }

        public static void LogError(object message)
        {
            Write("Error", message);
        }

        public static void LogException(Exception exception)
        {
            Write("Exception", exception);
        }

        private static void Write(string kind, object message)
        {
            Console.Error.WriteLine(kind + ": " + (message ?? "Null"));
        }
    }
}
