namespace PirateKings.Assets.Scripts.Framework.Services
{
    /// <summary>
    /// The groups of GUI canvases whose raycasters the GuiRaycastService turns on and off together.
    /// </summary>
    public enum GuiRaycastGroup
    {
        Hud,
        Popups,
        TopWoodBar,
        MiniGames
    }
}
