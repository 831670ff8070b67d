// Stand-in for UnityEngine's Debug (Unity is not here): logs go to the console (warnings and errors to
// Console.Error); LogError and LogException messages are also kept in Debug.Errors for hosts and tests.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Debug
    {
        // Host-facing: every LogError / LogErrorFormat / LogException message, oldest first. Nothing clears it.
        public static List<string> Errors = new List<string>();

        // Host-facing: when true nothing is written to the console (Errors is still recorded).
        public static bool Quiet;

        private static readonly object Gate = new object();

        public static void Log(object message) => Write(Console.Out, message);
        public static void LogFormat(string format, params object[] args) => Write(Console.Out, string.Format(format, args));
        public static void LogWarning(object message) => Write(Console.Error, "Warning: " + message);
        public static void LogWarningFormat(string format, params object[] args) => LogWarning(string.Format(format, args));
        public static void LogError(object message) => Error("Error: ", message?.ToString() ?? "Null");
        public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));

        public static void LogException(Exception exception)
        {
            Error("", exception == null ? "Null" : exception.GetType().FullName + ": " + exception.Message);
        }

        private static void Error(string prefix, string text)
        {
            lock (Gate)
            {
                Errors.Add(text);
            }
            Write(Console.Error, prefix + text);
        }

        private static void Write(System.IO.TextWriter writer, object message)
        {
            if (!Quiet)
            {
                writer.WriteLine(message?.ToString() ?? "Null");
            }
        }
    }
}
