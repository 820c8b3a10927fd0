/*
 * Extension method that logs through an IJellyLogger reference that may be null, and does nothing
 * when it is null.
 */
namespace JellyTools.Logs
{
    public static class LoggerUtils
    {
        public static void SafeLog(this IJellyLogger target, string message, LogLevelType logLevel = LogLevelType.Log, params object[] parameters)
        {
            if (target == null)
                return;

            target.Log(message, logLevel, parameters);
        }
    }
}
