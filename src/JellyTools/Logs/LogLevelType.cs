namespace JellyTools.Logs
{
    // Ordered by severity: a logger drops a message whose level is below its MinLogLevel.
    public enum LogLevelType
    {
        Trace,
        Log,
        Warn,
        Error,
        Exception
    }
}
