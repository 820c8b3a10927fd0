/*
 * Base logger that drops messages when it is disabled or their level is below MinLogLevel. Each
 * remaining message is formatted with its level, clock time and frame count, plus an optional
 * prefix, and the text goes first to ReceivedLog subscribers and then to OnLogged, which
 * subclasses override to write it out.
 */
using System;
using JellyTools.Extensions;
using UnityEngine;

namespace JellyTools.Logs
{
    public class BasicLogger : IJellyLogger
    {
        /// <summary>
        /// Fields are the upper-cased level, 12-hour clock time, Unity frame count and the message;
        /// for example, a Warn at frame 120 gives "[WARN (03:14:07) - 120] text".
        /// </summary>
        private const string LOG_MESSAGE_FORMAT = "[{0} ({1}) - {2}] {3}";
        private const string LOG_TIME_FORMAT = "hh:mm:ss";
        private const string PREFIXED_LOG_MESSAGE_FORMAT = "[{0}] {1}";

        public event Action<LogLevelType, string> ReceivedLog;

        public string LogPrefix { get; set; }
        public LogLevelType MinLogLevel { get; set; }
        public bool IsEnabled { get; set; }

        public BasicLogger(string logPrefix) : this()
        {
            LogPrefix = logPrefix;
        }

        public BasicLogger()
        {
            MinLogLevel = LogLevelType.Trace;
            IsEnabled = true;
        }

        public void Log(string message, LogLevelType logLevel = LogLevelType.Log, params object[] parameters)
        {
            // Compares the enum values, so a level passes only if its value is at least
            // MinLogLevel's.
            if (!IsEnabled || logLevel < MinLogLevel)
                return;

            // The message is treated as a format string only when parameters are given, so braces
            // in a plain message are left as they are.
            string formattedMessage = string.Format(LOG_MESSAGE_FORMAT, 
                                                    logLevel.ToString().ToUpper(),
                                                    DateTime.Now.ToString(LOG_TIME_FORMAT),
                                                    Time.frameCount,
                                                    parameters.Length > 0 ? string.Format(message, parameters) : message);

            if (!string.IsNullOrEmpty(LogPrefix))
                formattedMessage = string.Format(PREFIXED_LOG_MESSAGE_FORMAT, LogPrefix, formattedMessage);

            // Subscribers receive the fully formatted, prefixed text, and they receive it before
            // OnLogged runs.
            ReceivedLog.SafeInvoke(logLevel, formattedMessage);

            OnLogged(logLevel, formattedMessage);
        }

        protected virtual void OnLogged(LogLevelType logLevel, string formattedMessage)
        {
            // OVERRIDE
        }
    }
}
