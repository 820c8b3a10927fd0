namespace PirateKings.Game
{
    /// <summary>
    /// Shows pirate avatar icons and flags as the bootstrapper may bind it (JellyServiceLocator.IconAndFlagDisplayHelper);
    /// no member of it is called in this code.
    /// </summary>
    public interface IPirateAvatarIconAndFlagDisplayHelper
    {
    }
}
