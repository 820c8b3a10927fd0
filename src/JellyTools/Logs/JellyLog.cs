/*
 * Static front for one shared UnityLogger. Log and MinLogLevel pass straight through to it, and
 * its ReceivedLog event is relayed through this class's own event, so listeners never need the
 * logger instance.
 */
using System;
using JellyTools.Extensions;

namespace JellyTools.Logs
{
    public static class JellyLog
    {
        private static readonly IJellyLogger JellyLogger;

        public static IJellyLogger InternalLogger { get { return JellyLogger; } }

        public static event Action<LogLevelType, string> ReceivedLog;

        public static LogLevelType MinLogLevel
        {
            get { return JellyLogger.MinLogLevel; }
            set { JellyLogger.MinLogLevel = value; }
        }

        static JellyLog()
        {
            JellyLogger = new UnityLogger();
            MinLogLevel = LogLevelType.Trace;
            // Subscribed once, in the static constructor; the logger is never replaced, so the
            // relay stays in place for the whole program.
            JellyLogger.ReceivedLog += LoggerOnReceivedLog;
        }

        private static void LoggerOnReceivedLog(LogLevelType logLevel, string message)
        {
            ReceivedLog.SafeInvoke(logLevel, message);
        }

        public static void Log(string message, LogLevelType logLevel = LogLevelType.Log, params object[] parameters)
        {
            JellyLogger.Log(message, logLevel, parameters);
        }
    }
}
