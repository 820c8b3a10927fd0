using System;

namespace PirateKings.CloudAnalytics
{
    /// <summary>
    /// The development build's cloud analytics when the "test cloud analytics event crash" switch is saved: sends the
    /// event like CloudAnalytics, then throws, so that crash reporting right after a funnel step can be checked.
    /// </summary>
    public class CloudAnalyticsDebug : CloudAnalytics
    {
        public override void SendEvent(AbstractCloudAnalyticsEvent eventToLog)
        {
            base.SendEvent(eventToLog);
            throw new InvalidOperationException("CloudAnalyticsDebug | test crash after event " + eventToLog.EventName);
        }
    }
}
