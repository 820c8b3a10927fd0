/*
 * Shows the game version and the player's key in text fields, keeping each value in a property,
 * and forwards the close and privacy-policy clicks as events.
 */
using System;
using JellyTools.Extensions;
using TMPro;
using UnityEngine;

namespace PirateKings.Framework.Views
{
    /// <summary>
    /// The credits popup: the game version, the player's secret key and a link to the privacy policy.
    /// </summary>
    public class CreditsPopupView : BasePopupView
    {
        [SerializeField] private TextMeshProUGUI _gameVersionText;
        [SerializeField] private TextMeshProUGUI _playerSecretKeyText;

        /// <summary>
        /// OnCloseClick raises this event, not the base class's CloseClicked, so a mediator has to
        /// subscribe here to hear the close button.
        /// </summary>
        public event Action CloseClick;
        public event Action PrivacyPolicyLinkClicked;

        public string GameVersion { get; private set; }
        public string PlayerSecretKey { get; private set; }

        public void SetGameVersion(string gameVersion)
        {
            GameVersion = gameVersion;
            if (_gameVersionText != null)
            {
                _gameVersionText.text = gameVersion;
            }
        }

        public void SetPlayerSecretKey(string playerSecretKey)
        {
            PlayerSecretKey = playerSecretKey;
            // The message uses the GameVersion already stored, so it shows the version only when
            // SetGameVersion was called first. The key text itself is left out.
            Debugger.Log(string.Format("Credits: version {0}, player key set", GameVersion));
            if (_playerSecretKeyText != null)
            {
                _playerSecretKeyText.text = playerSecretKey;
            }
        }

        public void OnCloseClick()
        {
            CloseClick.SafeInvoke();
        }

        public void OnPrivacyPolicyLinkClick()
        {
            PrivacyPolicyLinkClicked.SafeInvoke();
        }
    }
}
