using System;
using PirateKings.GUI.MainMenu;

namespace PirateKings.GUI
{
    /// <summary>
    /// What the rest of the game may ask of the side menu: its state, its tab, and switching its pages.
    /// </summary>
    public interface IMainMenuInteractionInterface
    {
        event Action<MainMenuState> SideMenuStateChanged;

        bool IsTabVisible { get; }

        bool IsSideMenuOpen { get; }

        float DragSlideTime { get; }

        void SwitchToEditProfile();

        void SwitchToSettings();

        void EnableOpenButtonColliders(bool isEnabled);

        void HideSideMenuTab(bool animate);
    }
}
