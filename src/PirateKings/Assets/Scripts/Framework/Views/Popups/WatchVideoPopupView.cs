using System;
using JellyTools.Extensions;
using PirateKings.Framework.Views;
using UnityEngine;
using UnityEngine.UI;

namespace PirateKings.Assets.Scripts.Framework.Views.Popups
{
    /// <summary>
    /// The out of spins "watch a video" popup: a watch button (enabled while a video can be shown) and a close button.
    /// </summary>
    public class WatchVideoPopupView : BasePopupView
    {
        [SerializeField] private Button _watchButton;

        public event Action WatchVideoButtonClicked;
        public event Action CloseButtonClicked;

        public void SetWatchButtonActiveState(bool isActive)
        {
            if (_watchButton != null)
            {
                _watchButton.interactable = isActive;
            }
        }

        public void OnWatchVideoButtonClick()
        {
            WatchVideoButtonClicked.SafeInvoke();
        }

        public void OnCloseButtonClick()
        {
            CloseButtonClicked.SafeInvoke();
        }
    }
}
