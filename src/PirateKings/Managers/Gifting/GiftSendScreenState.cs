namespace PirateKings.Managers.Gifting
{
    // The tab the gift screen was on (analytics)
    public enum GiftSendScreenState
    {
        None,
        Send,
        Collect
    }
}
