/*
 * Shows the name of the matie about to be removed and raises separate events for yes and cancel.
 * The popup does not keep the matie itself, so whoever listens must know which one was asked
 * about.
 */
using System;
using JellyTools.Extensions;
using TMPro;
using UnityEngine;

namespace PirateKings.Framework.Views.FriendsConnect
{
    /// <summary>
    /// Asks the player to confirm removing a matie.
    /// </summary>
    public class RemoveFriendPopupView : BasePopupView
    {
        [SerializeField] private TextMeshProUGUI _friendName;

        public event Action YesButtonClicked;
        public event Action CancelButtonClicked;

        public void InitializeView(MyMatiesViewData viewData)
        {
            // viewData and its SimplePlayer must be non-null, since the name is read straight
            // through.
            _friendName.text = viewData.SimplePlayer.Name;
        }

        // Button clicks (UI events)
        public void OnYesButtonClicked()
        {
            YesButtonClicked.SafeInvoke();
        }

        public void OnCancelButtonClicked()
        {
            CancelButtonClicked.SafeInvoke();
        }
    }
}
