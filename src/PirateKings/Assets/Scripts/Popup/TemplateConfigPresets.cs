using System;
using JellyTools;
using UnityEngine;

namespace PirateKings.Assets.Scripts.Popup
{
    /// <summary>
    /// The configs of the preloader's popups: Facebook error, connection retry, update the game.
    /// Texts come from the localization terms; the English text stands in when a term has no translation.
    /// </summary>
    public static class TemplateConfigPresets
    {
        private const string ANDROID_STORE_URL_FORMAT = "market://details?id={0}";
        private const string IOS_STORE_URL_FORMAT = "itms-apps://itunes.apple.com/app/id{0}";

        /// <summary>
        /// Facebook login failed: try again, or (when the template has a cancel button) go back to the login choice.
        /// </summary>
        public static TemplatePopup.TemplatePopupConfig FBConnectError(Action onRetry, Action onCancel, bool hasCancelButton)
        {
            var config = new TemplatePopup.TemplatePopupConfig()
                .SetText(TemplatePopup.TITLE_ELEMENT, Localize("FBConnectErrorTitle", "Facebook"))
                .SetText(TemplatePopup.MESSAGE_ELEMENT, Localize("FBConnectErrorMessage", "We couldn't connect you to Facebook."))
                .SetButton(TemplatePopup.OK_BUTTON_ELEMENT, Localize("Retry", "Retry"), onRetry);

            if (hasCancelButton)
            {
                config.SetButton(TemplatePopup.CANCEL_BUTTON_ELEMENT, Localize("Cancel", "Cancel"), onCancel);
            }

            return config;
        }

        /// <summary>
        /// The game server couldn't be reached: the retry button (usable after a few seconds) logs in again.
        /// </summary>
        public static TemplatePopup.TemplatePopupConfig RetryConnection(Preloader preloader, int retryButtonTimeoutSeconds)
        {
            return new TemplatePopup.TemplatePopupConfig()
                .SetText(TemplatePopup.TITLE_ELEMENT, Localize("ConnectionErrorTitle", "Connection problem"))
                .SetText(TemplatePopup.MESSAGE_ELEMENT, Localize("ConnectionErrorMessage", "We couldn't reach the game server. Please check your connection."))
                .SetButton(TemplatePopup.OK_BUTTON_ELEMENT, Localize("Retry", "Retry"), preloader.TryReconnectingToServer, false, retryButtonTimeoutSeconds);
        }

        /// <summary>
        /// The server doesn't take this game version any more: the only way on is the store page; the popup stays.
        /// </summary>
        public static TemplatePopup.TemplatePopupConfig GetUpdateClient()
        {
            return new TemplatePopup.TemplatePopupConfig()
                .SetText(TemplatePopup.TITLE_ELEMENT, Localize("UpdateClientTitle", "New version"))
                .SetText(TemplatePopup.MESSAGE_ELEMENT, Localize("UpdateClientMessage", "A new version of Pirate Kings is out. Please update the game to keep playing."))
                .SetButton(TemplatePopup.OK_BUTTON_ELEMENT, Localize("Update", "Update"), OpenStorePage, true);
        }

        private static void OpenStorePage()
        {
            var config = JellyServiceLocator.GameConfig;
            string url = Application.platform == RuntimePlatform.IPhonePlayer
                ? string.Format(IOS_STORE_URL_FORMAT, config.AppleId)
                : string.Format(ANDROID_STORE_URL_FORMAT, config.BuildBundleId);

            Application.OpenURL(url);
        }

        private static string Localize(string term, string english)
        {
            string localized = I2.Loc.ScriptLocalization.Get(term);
            return string.IsNullOrEmpty(localized) || localized == term ? english : localized;
        }
    }
}
