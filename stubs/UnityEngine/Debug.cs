// Stand-in for the Unity engine: the log, written to the console (an exception with its stack trace, as the player log has it) and raised to Application.logMessageReceived.
using System;

namespace UnityEngine
{
    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        internal static void Write(LogType type, string message, string stackTrace)
        {
            (type == LogType.Log ? Console.Out : Console.Error).WriteLine(type == LogType.Log ? message : type == LogType.Exception ? type + ": " + message + SourceLines(stackTrace) : type + ": " + message);
            Application.RaiseLog(message, stackTrace, type);
        }
        // The frames of a stack trace that name a source line.
        static string SourceLines(string stackTrace)
        {
            var lines = Array.FindAll(stackTrace.Split('\n'), l => l.Contains(".cs:line") || l.Contains(" ---> "));
            return lines.Length == 0 ? "" : Environment.NewLine + string.Join(Environment.NewLine, Array.ConvertAll(lines, l => l.TrimEnd()));
        }
        static string Str(object message) { return message == null ? "Null" : message.ToString(); }

        public static void Log(object message) { Write(LogType.Log, Str(message), Environment.StackTrace); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
        public static void LogWarning(object message) { Write(LogType.Warning, Str(message), Environment.StackTrace); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogError(object message) { Write(LogType.Error, Str(message), Environment.StackTrace); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
        public static void LogException(Exception exception) { Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.ToString()); }
        // Drawing is the editor's: nothing to do without a renderer.
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f, bool depthTest = true) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration = 0f, bool depthTest = true) { }
    }
}
