/// <summary>
/// The push notification a game session was opened from: its id (null when none).
/// </summary>
public class DeepLinkNotificationData
{
    public string Id;
}
