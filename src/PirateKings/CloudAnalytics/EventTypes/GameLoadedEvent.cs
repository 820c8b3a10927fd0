/*
 * Funnel step reporting that the game finished loading; no properties.
 */
namespace PirateKings.CloudAnalytics.EventTypes
{
    public class GameLoadedEvent : AbstractCloudAnalyticsEvent
    {
        public GameLoadedEvent() : base(CloudAnalyticsEventNames.GAME_LOADED)
        {
        }
    }
}
