using Assets.Scripts.JdpClient;
using Newtonsoft.Json;

namespace Assets.Scripts.Web_Service.ServerObjects
{
    /// <summary>
    /// Client settings delivered before login. Newtonsoft.Json leaves any field missing from the
    /// payload at its initialiser, so the defaults below apply to every key the server omits. Bools
    /// without an initialiser therefore fall back to false, and ints without one to 0. A field that
    /// has no initialiser has no client-side default beyond those language defaults.
    /// </summary>
    public class PreloginData
    {
        /// <summary>
        /// Severity rank for log filtering, lowest first: Log 0, Warn 1, Error 2, Exception 3, None
        /// 4. The trace-log remark below compares levels by this rank, so members must stay in
        /// rising order. A new member needs a value that keeps that ranking. The byte base limits
        /// values to 0 through 255.
        /// </summary>
        public enum LogLevelType : byte
        {
            /// <summary>Short for 'Information'</summary>
            Log = 0,
            Warn,
            Error,
            Exception,
            /// <summary>
            /// Ranks above every real level, so under the rank rule a None threshold lets no
            /// message through.
            /// </summary>
            None,
        }

        /// <summary>
        /// Kept out of JSON, so this is local state only: deserialising never sets it and
        /// serialising never writes it.
        /// </summary>
        [JsonIgnore]
        public bool IsDefaultValues { get; set; }

        /// <summary>
        /// @see LocalizationFeatureManager.UseOldErrorReporting
        /// </summary>
        public bool UseOldErrorReporting;

        /// <summary>
        /// @see NotificationMessageDisplayer.TrySendTraceLogOnException
        /// </summary>
        public bool TraceLogSendOnException;

        /// <summary>
        /// @see PlayerLoginData.DontSendFacebookIdsToServer
        /// </summary>
        public bool DontSendFacebookIdsToServer;

        // @see WebAPI.OverrideConnectionString 
        public string OverrideConnectionString;

        // @see WebAPI.UseOverrideConnectionString
        public bool UseOverrideConnectionString;

        // Send logs to this web service
        public string LogURL = "https://sqs.eu-west-1.amazonaws.com/YOUR_AWS_ACCOUNT_ID/LoggingQueueProd";

        // Target ID for logged messages
        public string GameId = "pk.client";

        // Logging level
        public LogLevelType LogLevel = LogLevelType.Error;

        // @see NotificationMessageDisplayer.MaxLogMessageLength
        public int MaxLogMessageLength = 10000;

        // @see NotificationMessageDisplayer.IgnoredLogPhrases
        public string[] IgnoredLogPhrases = new string[] {
            "host not found",
            "profiler", 
            "couldn't connect to host", 
            "coroutine couldn't be started",
            "service_not_available", 
            "a file of the same name is already loaded",
            "java.io.filenotfoundexception: http://cdn.example",
			"unable to resolve host", 
            "java.io.filenotfoundexception: https://graph.facebook.com",
			"an invalid object handle was used",
			"illegal json sequence",
            "doctype html public",
            "got friend atlas, is null: false", 
            "no media source in appsflyer attribution"
        };
        
        /// <summary>
        /// The maximum amount of lines in our trace log which we send along with an error reports.
        /// </summary>
        /// <remarks>0  will cause the trace log to be empty (basically disabling it).</remarks>
        /// <remarks>-1 will cause the trace log to be captured completely.</remarks>
        /// <remarks>Another positive amount will cause a trace log with the specifed amount of lines to be captured.</remarks>
        public int TraceLogSize = 500;

        /// <summary>
        /// Determines the Unity event filter for trace log messages.
        /// </summary>
        /// <remarks>For example, if specified as Error, then any messages of Log, Warning or Error won't be captured in the trace log; Exception logs will be captures since Exception has higher rank than Error.</remarks>
        public LogLevelType TraceLogUnityLogLevel = LogLevelType.Exception;

        // @see FacebookAPIImplementation.Timeout
        public float FacebookAPITimeout = 30f;

        // @see FacebookShareAPI.BRAG_URL
        public string FacebookBragURL = "https://apps.facebook.com/YOUR_APP_NAMESPACE";

        // Is BestHTTP enabled; if false System.Net.Http will be used
        public bool IsBestHttpEnabled = true;
        
        /// @ImageDownloader.LocalCacheTimeInDays
        // Cache time for images downloaded via ImageDownloader
        public int LocalCacheTime = 5;

        /// @see JDPParamaters.BaseUrl
        // An alternative JDP URL to send events
        public string JdpEventsUrl2 = "https://prod-jdp.telemetry.example/pk/events";

        /// @see JDPParamaters.BaseHpUrl
        // An alternative JDP URL to send player data
        public string JdpPeopleUrl2 = "https://prod-jdp.telemetry.example/pk/people";

        /// <summary>
        /// Facebook returns sometimes bogus/random errors such as «Application request limit reached».
        /// Since they happen to be recoverable by a simple retry, the server has decided that
        /// known bogus FacebookErrors for which pop ups should be supressed. They should still be logged
        /// though for monitoring purposes.
        /// </summary>
        public string[] FacebookErrorsOverride = { "Application request limit reached" };

        /// <summary>
        /// This feature flag controls the global language flag that to 
        /// enable or disable language features.
        /// </summary>
        public bool LangGlobalFeatureOn;

        /// <summary>
        /// This feature flag controls the local language selection components 
        /// to be rendered in ios platform or not.
        /// </summary>
        public bool LangIOSFeatureOn;

        /// <summary>
        /// This feature flag controls the local language selection components 
        /// to be rendered in android platform or not.
        /// </summary>
        public bool LangAndroidFeatureOn;

        /// <summary>
        /// This feature flag controls the local language selection components 
        /// to be rendered in website platform or not.
        /// </summary>
        public bool LangWebFeatureOn;

        /// <summary>
        /// use iOS9 fixes for publish permissions
        /// </summary>
        public bool RequestPublishPermissionsOnIos9;

        /// <summary>
        /// turn WebGL Google Analytics on or off
        /// </summary>
        public bool GoogleAnalyticsWebGL;

        /// <summary>
        /// not choosing the send friends package from the store
        /// </summary>
        public bool IsFriendsPermissionMandatory;

        /// <summary>
        /// Use together with CloudAnalytics AB test to decide whether or not to track
        /// </summary>
        public bool CloudAnalyticsOn;
    }
}
