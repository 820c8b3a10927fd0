/*
 * Funnel step sent as the main scene starts loading; no properties.
 */
namespace PirateKings.CloudAnalytics.EventTypes
{
    public class LoadingMainSceneEvent : AbstractCloudAnalyticsEvent
    {
        public LoadingMainSceneEvent() : base(CloudAnalyticsEventNames.LOADING_MAIN_SCENE)
        {
        }
    }
}
