/*
 * Names the application end step and carries no properties beyond the super properties.
 */
namespace PirateKings.CloudAnalytics.EventTypes
{
    public class ApplicationEndEvent : AbstractCloudAnalyticsEvent
    {
        public ApplicationEndEvent() : base(CloudAnalyticsEventNames.APPLICATION_END)
        {
        }
    }
}
