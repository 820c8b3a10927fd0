namespace PirateKings.Game.MyPirateAvatar.Response
{
    /// <summary>
    /// A pirate avatar of the player's list (GetAvailablePirateAvatarsListResponse.Avatars),
    /// handed on to the pirate avatar controller.
    /// </summary>
    /// <remarks>No caller in src reads a member.</remarks>
    public class UserPirateAvatar
    {
    }
}
