/*
 * Funnel step for the further checks made before connecting to the server; adds no properties.
 */
namespace PirateKings.CloudAnalytics.EventTypes
{
    public class FurtherChecksBeforeServerConnectionEvent : AbstractCloudAnalyticsEvent
    {
        public FurtherChecksBeforeServerConnectionEvent() : base(CloudAnalyticsEventNames.FURTHER_CHECKS_BEFORE_SERVER_CONNECTION)
        {
        }
    }
}
