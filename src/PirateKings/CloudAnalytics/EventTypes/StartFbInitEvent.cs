/*
 * Funnel step marking the start of Facebook initialisation; no properties.
 */
namespace PirateKings.CloudAnalytics.EventTypes
{
    public class StartFbInitEvent : AbstractCloudAnalyticsEvent
    {
        public StartFbInitEvent() : base(CloudAnalyticsEventNames.START_FB_INIT)
        {
        }
    }
}
