/*
 * Formats each failure as "[type] reason: description" and writes that one message twice: to the
 * game's Debugger log at warning level and to the Crashlytics log. Every public method funnels
 * into LogFail, so the type is chosen by which wrapper a caller uses. LogConnectionFailure builds
 * its description from the retry count and timeout, and LogAppsFlyerInitializeFailure fixes its
 * reason; the billing wrappers pass reason and description through unchanged.
 */
using Fabric.Crashlytics;

namespace PirateKings.Assets.Scripts.Debug.CrashlyticsCustomLogs
{
    /// <summary>
    /// Writes the game's non-fatal failures to the Crashlytics log, each tagged with its exception type and reason,
    /// so they show beside crash reports.
    /// </summary>
    public static class CrashlyticsCustomLogsManager
    {
        /// <summary>
        /// {0} is the enum value, which string.Format writes by its name, {1} the reason and {2}
        /// the description, e.g. "[BillingError] Purchase: timeout".
        /// </summary>
        private const string LOG_FORMAT = "[{0}] {1}: {2}";

        public static void LogFail(CrashlyticsCustomExceptionType exceptionType, string reason, string description)
        {
            string message = string.Format(LOG_FORMAT, exceptionType, reason, description);
            Debugger.Log("CrashlyticsCustomLogsManager | " + message, Debugger.LogLevelType.Warn);
            Crashlytics.Log(message);
        }

        public static void LogConnectionFailure(string functionName, int retriesCount, float timeoutDelay)
        {
            // The function name becomes the reason, e.g. ("Login", 3, 10f) logs
            // "[ConnectionFailure] Login: retries: 3, timeout: 10".
            LogFail(CrashlyticsCustomExceptionType.ConnectionFailure, functionName,
                string.Format("retries: {0}, timeout: {1}", retriesCount, timeoutDelay));
        }

        public static void LogAppsFlyerInitializeFailure(string description)
        {
            // The reason is always "InitializeFailure" here; only the description varies.
            LogFail(CrashlyticsCustomExceptionType.AppsFlyerFailure, "InitializeFailure", description);
        }

        public static void LogBillingError(string reason, string description)
        {
            // This and the billing wrappers below differ only in the exception type they tag the
            // message with.
            LogFail(CrashlyticsCustomExceptionType.BillingError, reason, description);
        }

        public static void LogBillingVerificationErrorTimeOut(string reason, string description)
        {
            LogFail(CrashlyticsCustomExceptionType.BillingVerificationErrorTimeOut, reason, description);
        }

        public static void LogBillingVerificationFailedResponseCodeNotValid(string reason, string description)
        {
            LogFail(CrashlyticsCustomExceptionType.BillingVerificationFailedResponseCodeNotValid, reason, description);
        }

        public static void LogBillingVerificationFailedResponseNotValid(string reason, string description)
        {
            LogFail(CrashlyticsCustomExceptionType.BillingVerificationFailedResponseNotValid, reason, description);
        }

        public static void LogBillingVerificationErrorResponseNull(string reason, string description)
        {
            LogFail(CrashlyticsCustomExceptionType.BillingVerificationErrorResponseNull, reason, description);
        }

        public static void LogBillingVerificationErrorPremiumItemNotFound(string reason, string description)
        {
            LogFail(CrashlyticsCustomExceptionType.BillingVerificationErrorPremiumItemNotFound, reason, description);
        }

        public static void LogBillingVerificationErrorNoInfraTransactionId(string reason, string description)
        {
            LogFail(CrashlyticsCustomExceptionType.BillingVerificationErrorNoInfraTransactionId, reason, description);
        }
    }
}
