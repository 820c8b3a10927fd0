/*
 * Filters log messages by level and routes the rest to an output. The static state set by
 * InitLogger applies to every later Log call. A message below the minimum level is dropped, a
 * Unity object context prefixes the object's name, and the console output maps the level onto
 * JellyLog's own levels.
 */
using JellyTools.Logs;

namespace JellyTools
{
    /// <summary>
    /// The game's log entry point: drops messages below the level chosen in InitLogger and
    /// writes the rest to the chosen output (the console, through JellyLog).
    /// </summary>
    public class Debugger
    {
        /// <summary>
        /// The order matters: the filter compares the values, so Log &lt; Warn &lt; Error.
        /// </summary>
        public enum LogLevelType
        {
            Log,
            Warn,
            Error
        }

        public enum LogType
        {
            Console
        }

        private const string CONTEXT_MESSAGE_FORMAT = "{0}: {1}";

        /// <summary>
        /// Until InitLogger runs, the defaults pass every level to the console.
        /// </summary>
        private static LogType _logType = LogType.Console;
        private static LogLevelType _minLogLevel = LogLevelType.Log;

        protected Debugger()
        {
        }

        /// <summary>
        /// The settings are process-wide, with no per-caller scope, so the last call wins.
        /// </summary>
        public static void InitLogger(LogType logType, LogLevelType minLogLevel)
        {
            _logType = logType;
            _minLogLevel = minLogLevel;
        }

        public static void Log(string message, LogLevelType logLevel = LogLevelType.Log, UnityEngine.Object context = null)
        {
            // For example, a minimum of Warn drops a Log-level message but keeps a Warn or an
            // Error.
            if (logLevel < _minLogLevel)
                return;

            // Prefixes the object's name, as in "Player: jumped".
            if (context != null)
                message = string.Format(CONTEXT_MESSAGE_FORMAT, context.name, message);

            // Only the console case writes anything, so a message for any other output type would
            // be dropped here.
            switch (_logType)
            {
                case LogType.Console:
                    JellyLog.Log(message, ToJellyLogLevel(logLevel));
                    break;
            }
        }

        /// <summary>
        /// The two enums are mapped by case, so any value other than Warn or Error, Log included,
        /// becomes JellyLog's Log level.
        /// </summary>
        private static Logs.LogLevelType ToJellyLogLevel(LogLevelType logLevel)
        {
            switch (logLevel)
            {
                case LogLevelType.Warn:
                    return Logs.LogLevelType.Warn;
                case LogLevelType.Error:
                    return Logs.LogLevelType.Error;
                default:
                    return Logs.LogLevelType.Log;
            }
        }
    }
}
