/*
 * Funnel step for the end of login, carrying whether it succeeded and the player key as
 * properties.
 */
namespace PirateKings.CloudAnalytics.EventTypes
{
    public class LoginCompleteEvent : AbstractCloudAnalyticsEvent
    {
        public LoginCompleteEvent(bool isSuccess, string playerKey) : base(CloudAnalyticsEventNames.LOGIN_COMPLETE)
        {
            Properties["Success"] = isSuccess;
            Properties["PlayerKey"] = playerKey;
        }
    }
}
