/*
 * Funnel step sent when the tracking manager is initialised; it carries no properties.
 */
namespace PirateKings.CloudAnalytics.EventTypes
{
    public class InitializeTrackingManagerEvent : AbstractCloudAnalyticsEvent
    {
        public InitializeTrackingManagerEvent() : base(CloudAnalyticsEventNames.INITIALIZE_TRACKING_MANAGER)
        {
        }
    }
}
