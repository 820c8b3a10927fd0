/*
 * Shows a friend-request badge on the friends-connector indicator and opens the friends connect
 * flow when the indicator is tapped. While the mediator is enabled, it follows the friends
 * manager's HasNewFriendRequests reactive value through a UniRx subscription and listens to the
 * view's Clicked event. Both are dropped when it is disabled.
 */
using System;
using UniRx;
using strange.extensions.mediation.impl;
using PirateKings.Assets.Scripts.Framework.Signals.FriendsConnect;
using PirateKings.Framework.Views.FriendsConnector;

namespace PirateKings.Framework.Mediators.FriendsConnector
{
    public class FriendsConnectorIndicatorMediator : Mediator
    {
        /// <summary>
        /// Handle for the HasNewFriendRequests subscription; each enable replaces it, and each
        /// disable disposes it.
        /// </summary>
        private IDisposable _hasNewSubscription;

        [Inject]
        public FriendsConnectorIndicatorView View { get; set; }

        [Inject]
        public OpenFriendsConnectSignal OpenFriendsConnectSignal { get; set;}

        [Inject]
        public PirateKings.Managers.Friends.IFriendsManager FriendsManager { get; set; }

        public override void OnEnabled()
        {
            base.OnEnabled();

            SubscribeToEvents();
            SetInitialNotificationState();
        }

        private void SubscribeToEvents()
        {
            View.Clicked -= OnIndicatorClicked;
            View.Clicked += OnIndicatorClicked;

            // The handle is kept so that OnDisabled can end this subscription.
            _hasNewSubscription = FriendsManager.HasNewFriendRequests.Subscribe(OnFriendRequestStatusChanged);
        }

        private void SetInitialNotificationState()
        {
            // The current value is also applied directly, so the badge matches the state right
            // after enabling.
            var hasFriendRequest = FriendsManager.HasNewFriendRequests.Value;
            OnFriendRequestStatusChanged(hasFriendRequest);
        }

        private void OnFriendRequestStatusChanged(bool hasFriendRequest)
        {
            View.SetFriendRequestNotification(hasFriendRequest);        
        }

        private void OnIndicatorClicked()
        {
            OpenFriendsConnectSignal.Dispatch("Icon");
        }

        public override void OnDisabled()
        {
            base.OnDisabled();

            UnsubscribeToEvents();
        }

        private void UnsubscribeToEvents()
        {
            View.Clicked -= OnIndicatorClicked;
            // Disposing ends the UniRx subscription, so value changes stop reaching the view.
            _hasNewSubscription.Dispose();
        }
    }
}
