/*
 * Contract for a logger with a minimum-level threshold and an event carrying a log's level and
 * text.
 */
using System;

namespace JellyTools.Logs
{
    public interface IJellyLogger
    {
        event Action<LogLevelType, string> ReceivedLog;

        LogLevelType MinLogLevel { get; set; }

        void Log(string message, LogLevelType logLevel = LogLevelType.Log, params object[] parameters);
    }
}
