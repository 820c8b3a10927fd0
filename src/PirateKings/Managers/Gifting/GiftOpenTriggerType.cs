namespace PirateKings.Managers.Gifting
{
    // What opened the gift screen (analytics)
    public enum GiftOpenTriggerType
    {
        None,
        NavButtonGift
    }
}
