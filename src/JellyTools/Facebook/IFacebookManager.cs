namespace JellyTools.Facebook
{
    /// <summary>
    /// JellyTools' own Facebook connector service as the bootstrapper may bind it; the game reaches Facebook through
    /// IPirateKingsFacebook, so nothing is called on it here.
    /// </summary>
    public interface IFacebookManager
    {
    }
}
