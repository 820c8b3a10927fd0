/// <summary>
/// Keeps the push notification the game was opened from (none when it was opened otherwise).
/// </summary>
public class PushNotificationDeepLinkHandler
{
    public PushNotificationDeepLinkHandler()
    {
        DeepLinkNotificationData = new DeepLinkNotificationData();
    }

    public DeepLinkNotificationData DeepLinkNotificationData { get; private set; }
}
