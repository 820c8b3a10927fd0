namespace PirateKings.Chests
{
    /// <summary>
    /// Wooden is zero, so an unset chest type reads as Wooden.
    /// </summary>
    public enum ChestType
    {
        Wooden,
        Avatar,
    }
}
