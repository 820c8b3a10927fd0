namespace Web_Service.ServerObjects.DataObjects
{
    /// <summary>
    /// The kind of valuable a gift or prize holds.
    /// </summary>
    public enum GiftValuableType
    {
        Unknown,
        Cash,
        Spins,
        Shield,
        SlotCoin
    }
}
