// Stand-in for Unity's engine API (UnityEngine.Debug): writes to the console and raises Application.logMessageReceived.
using System;

namespace UnityEngine
{
    public static class Debug
    {

        public static void Log(object message) { Write(message, LogType.Log, null); }
        /// <summary>
        /// The context object is dropped by every overload in this stub, whereas Unity keeps it
        /// with the log entry so the entry points at that object.
        /// </summary>
        public static void Log(object message, Object context) { Write(message, LogType.Log, null); }
        public static void LogWarning(object message) { Write(message, LogType.Warning, null); }
        public static void LogWarning(object message, Object context) { Write(message, LogType.Warning, null); }
        public static void LogError(object message) { Write(message, LogType.Error, null); }
        public static void LogError(object message, Object context) { Write(message, LogType.Error, null); }

        public static void LogException(Exception exception) { LogException(exception, null); }

        public static void LogException(Exception exception, Object context)
        {
            Write(exception.GetType().Name + ": " + exception.Message, LogType.Exception, exception.StackTrace);
        }

        public static void Assert(bool condition) { if (!condition) Write("Assertion failed", LogType.Assert, null); }
        public static void Assert(bool condition, object message) { if (!condition) Write(message, LogType.Assert, null); }

        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }

        static void Write(object message, LogType type, string stackTrace)
        {
            string text = message == null ? "Null" : message.ToString();
            var writer = type == LogType.Log ? Console.Out : Console.Error;
            string prefix = type == LogType.Log ? "" : "[" + type + "] ";
            writer.WriteLine(prefix + text);
            if (stackTrace != null) writer.WriteLine(stackTrace);
            Application.RaiseLog(text, stackTrace ?? "", type);
        }
    }
}
