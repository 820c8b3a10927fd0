using PirateKings.Framework.DataTypes;
using PirateKings.GUI.Darkbackground;

namespace PirateKings.Framework.Services
{
    /// <summary>
    /// Shows and closes the game's popups (by name, with their data), the dark background, the loader and the
    /// toast text message.
    /// </summary>
    public interface IPopupManager
    {
        PopupNamesType LastOpenedPopup { get; }

        void ShowPopup(PopupNamesType popupName);

        void ShowPopup(PopupNamesType popupName, PopupData popupData);

        void RequestPopupClose(PopupNamesType popupName);

        void ShowLoader();

        void HideLoader();

        void ShowBackground(StrangeUguiDarkBackgrounds.BackgroundType backgroundType);

        void HideBackground();

        void ShowTextMessage(string message, bool disableInput, float delay = 0f);
    }
}
