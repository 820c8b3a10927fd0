/*
 * Funnel step marking when the game begins waiting for push notification registration; carries no
 * properties.
 */
namespace PirateKings.CloudAnalytics.EventTypes
{
    public class StartWaitingForPushNotificationRegistrationEvent : AbstractCloudAnalyticsEvent
    {
        public StartWaitingForPushNotificationRegistrationEvent() : base(CloudAnalyticsEventNames.START_WAITING_FOR_PUSH_NOTIFICATION_REGISTRATION)
        {
        }
    }
}
