/*
 * Logger subclass that writes each message that passes BasicLogger's filtering to the Unity
 * console, choosing the console call by level.
 */
using System;
using UnityEngine;

namespace JellyTools.Logs
{
    public class UnityLogger : BasicLogger
    {
        private const string UNSUPPORTED_LOG_LEVEL_ERROR_FORMAT = "Log level {0} is unsupported";

        public UnityLogger(string logPrefix) : base(logPrefix) { }

        public UnityLogger() { }

        /// <summary>
        /// Trace and Log both use Debug.Log, and Error and Exception both use Debug.LogError. Any
        /// other level throws, but ReceivedLog subscribers have already been notified by then,
        /// because BasicLogger raises the event before calling this method.
        /// </summary>
        protected override void OnLogged(LogLevelType logLevel, string formattedMessage)
        {
            switch (logLevel)
            {
                case LogLevelType.Trace:
                case LogLevelType.Log:
                    Debug.Log(formattedMessage);
                    break;
                case LogLevelType.Warn:
                    Debug.LogWarning(formattedMessage);
                    break;
                case LogLevelType.Error:
                case LogLevelType.Exception:
                    Debug.LogError(formattedMessage);
                    break;
                default:
                    throw new ArgumentOutOfRangeException("logLevel", string.Format(UNSUPPORTED_LOG_LEVEL_ERROR_FORMAT, logLevel));
            }
        }
    }
}
