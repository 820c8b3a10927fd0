/*
 * Funnel step marking when the game begins waiting for Game Center initialisation; no properties.
 */
namespace PirateKings.CloudAnalytics.EventTypes
{
    public class StartWaitingForGameCenterInitializationEvent : AbstractCloudAnalyticsEvent
    {
        public StartWaitingForGameCenterInitializationEvent() : base(CloudAnalyticsEventNames.START_WAITING_FOR_GAME_CENTER_INITIALIZATION)
        {
        }
    }
}
