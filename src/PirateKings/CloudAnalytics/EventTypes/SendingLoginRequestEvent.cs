/*
 * Funnel step sent as the login request goes out; no properties.
 */
namespace PirateKings.CloudAnalytics.EventTypes
{
    public class SendingLoginRequestEvent : AbstractCloudAnalyticsEvent
    {
        public SendingLoginRequestEvent() : base(CloudAnalyticsEventNames.SENDING_LOGIN_REQUEST)
        {
        }
    }
}
