using JellyTools.Logs;

namespace TraceUtils
{
    /// <summary>
    /// The game's trace log: keeps the latest entries (the size comes with the prelogin data) so an error report can say
    /// what happened before it; in development builds each entry is also echoed to the log.
    /// Entries written before Initialize are dropped.
    /// </summary>
    public class TraceLogManager
    {
        private const string DEFAULT_CATEGORY = "Main";

        private TraceLog _traceLog;
        private bool _echoToLog;

        public bool IsInitialized
        {
            get { return _traceLog != null; }
        }

        public void Initialize(int size, bool echoToLog)
        {
            _traceLog = new TraceLog(size);
            _echoToLog = echoToLog;
        }

        public void WriteEntry(string data)
        {
            WriteEntry(data, DEFAULT_CATEGORY);
        }

        public void WriteEntry(string message, TraceLog.JellyLogCategory category)
        {
            WriteEntry(message, category.ToString());
        }

        public void WriteEntry(string message, string category)
        {
            if (_traceLog == null)
            {
                return;
            }

            _traceLog.Add(message, category);

            if (_echoToLog)
            {
                JellyLog.Log(string.Format("[Trace][{0}] {1}", category, message), LogLevelType.Trace);
            }
        }

        /// <summary>
        /// The kept entries as text, oldest first.
        /// </summary>
        public string GetLog()
        {
            return _traceLog == null ? string.Empty : _traceLog.ToString();
        }
    }
}
