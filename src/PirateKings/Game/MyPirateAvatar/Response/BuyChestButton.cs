namespace PirateKings.Game.MyPirateAvatar.Response
{
    /// <summary>
    /// The buy-chest button of the pirate avatars list (GetAvailablePirateAvatarsListResponse.BuyChestButton).
    /// </summary>
    /// <remarks>No caller in src reads a member.</remarks>
    public class BuyChestButton
    {
    }
}
