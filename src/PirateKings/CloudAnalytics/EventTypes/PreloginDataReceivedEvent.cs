/*
 * Funnel step carrying one boolean property, PreloginDataReceived, telling whether the prelogin
 * data arrived.
 */
namespace PirateKings.CloudAnalytics.EventTypes
{
    public class PreloginDataReceivedEvent : AbstractCloudAnalyticsEvent
    {
        public PreloginDataReceivedEvent(bool isPreloginDataReceived) : base(CloudAnalyticsEventNames.PRELOGIN_DATA_RECEIVED)
        {
            Properties["PreloginDataReceived"] = isPreloginDataReceived;
        }
    }
}
