namespace PirateKings.Game.MyPirateAvatar.Inventory
{
    /// <summary>
    /// How a request for a pirate avatar's assets ended.
    /// </summary>
    public enum PirateAvatarsInventoryCallResultType
    {
        Success,
        NotFound
    }
}
