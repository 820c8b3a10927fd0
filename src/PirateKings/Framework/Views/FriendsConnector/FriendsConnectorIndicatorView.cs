using System;
using JellyTools.Extensions;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace PirateKings.Framework.Views.FriendsConnector
{
    /// <summary>
    /// The maties nav button: a badge when there are new friend requests; a click opens the maties screen.
    /// </summary>
    public class FriendsConnectorIndicatorView : View
    {
        [SerializeField] private GameObject _notificationBadge;

        public event Action Clicked;

        public void SetFriendRequestNotification(bool hasFriendRequest)
        {
            _notificationBadge.SetActive(hasFriendRequest);
        }

        // Button click (UI event)
        public void OnClick()
        {
            Clicked.SafeInvoke();
        }
    }
}
