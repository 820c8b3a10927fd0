/*
 * Side-menu states that MainMenuController reports on each change.
 */
namespace PirateKings.GUI.MainMenu
{
    public enum MainMenuState
    {
        Closed,
        SideMenuOpened,
        SettingsOpened,
        MyPirateAvatarsOpened,
        TabHidden
    }
}
