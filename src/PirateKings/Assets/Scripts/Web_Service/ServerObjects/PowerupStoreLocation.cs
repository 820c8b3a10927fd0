namespace PirateKings.Assets.Scripts.Web_Service.ServerObjects
{
    /// <summary>
    /// NavButton is zero, so an unset location reads as NavButton.
    /// </summary>
    public enum PowerupStoreLocation
    {
        NavButton,
        Top
    }
}
