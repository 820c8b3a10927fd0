/*
 * Funnel step for the start of Game Center initialisation; it carries no extra properties.
 */
namespace PirateKings.CloudAnalytics.EventTypes
{
    public class InitializingGameCenterEvent : AbstractCloudAnalyticsEvent
    {
        public InitializingGameCenterEvent() : base(CloudAnalyticsEventNames.INITIALIZING_GAME_CENTER)
        {
        }
    }
}
