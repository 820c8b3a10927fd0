namespace PirateKings.Game.MyPirateAvatar.Response
{
    /// <summary>
    /// Handles the server's pirate avatar answers (bought, set, chest received) for the avatars feature.
    /// </summary>
    /// <remarks>No caller in src uses a member.</remarks>
    public interface ICkmClientPirateAvatarResponseHandler
    {
    }
}
