/*
 * Runs the popup where the player picks one friend and sends them a shield. On register it hooks
 * the view's buttons and the gameplay bus's add-matie event, then fills the view with the friends
 * from FriendsManager, or switches to the add-maties view when there are none. It then locks input
 * to UGUI only. Selecting a friend deselects the previous one and enables the send button. Sending
 * dispatches the friend's secret key and schedules an automatic close. Every close goes through
 * ClosePopup, which cancels any pending auto-close, unlocks input, reports whether a shield was
 * sent and logs the screen closing.
 */
using System.Collections.Generic;
using JellyTools;
using PirateKings.Framework.AggregationServices;
using PirateKings.Framework.DataTypes;
using PirateKings.Framework.Mediators;
using PirateKings.Framework.Services;
using PirateKings.Framework.Signals.Popups;
using PirateKings.GUI.SendShield;
using PirateKings.Input;
using PirateKings.Managers.Friends;
using UnityEngine;
using Object = UnityEngine.Object;
using PirateKings.Assets.Scripts.Framework.Views.Popups;

namespace PirateKings.Assets.Scripts.Framework.Mediators.Popups
{
    public class SendShieldToFriendMediator : BasePopupMediator<EmptyPopupData>
    {
        private const string NO_FB_CONNECT = "NotFBConnect";
        private const string NO_FRIEND_PERMISSION = "NoPermissions";
        private const string NO_FRIENDS = "NoFriends";

        #region Dependency Injection

        [Inject]
        public AudioManager SoundManager { get; set; }

        [Inject]
        public ICoroutineService CoroutineService { get; set; }

        [Inject]
        public SendFourthShieldSignal SendShieldSignal { get; set; }

        [Inject]
        public SendShieldToFriendView View { get; set; }

        [Inject]
        public IFriendsManager FriendsManager { get; set; }

        #endregion Dependency Injection

        /// <summary>
        /// Set only by OnFriendSelected; read when sending and when logging the close.
        /// </summary>
        private ShieldGiftFriend _currentlySelectedFriend;
        private InputLockObject _inputLock;
        /// <summary>
        /// Handle from the delayed close started after sending; ClosePopup stops it so a manual
        /// close is not followed by a second one.
        /// </summary>
        private Coroutine _waitingForCloseCoroutine;
        /// <summary>
        /// Becomes true only in OnSendButtonClicked; decides what ClosePopup reports to the event
        /// bus and analytics.
        /// </summary>
        private bool _shieldSent;
        private bool _friendsListDisplayed;
        /// <summary>
        /// Left null unless the friends list is empty, in which case it is NO_FRIENDS; passed as-is
        /// to the close analytics.
        /// </summary>
        private string _screenState;

        public override void OnRegister()
        {
            base.OnRegister();

            SubscribeToViewEvents();
            SubscribeToAddMatiesClicked();
            SetInitialState();
            // Input is locked after the view is set up, leaving only UGUI input active while the
            // popup is open.
            LockInput();
        }

        public override void OnRemove()
        {
            base.OnRemove();

            UnsubscribeFromViewEvents();
            UnsubscribeToAddMatiesClicked();
            // ClosePopup also unlocks, so the lock is released whether the popup closes itself or
            // the mediator is removed directly.
            UnlockInput();
        }

        private void LockInput()
        {
            InputLockRequest lockRequest = new InputLockRequest(InputMode.UGuiOnly, "Send 4th Sield lock", "Lock input during popup", false);
            _inputLock = JellyServiceLocator.InputManager.LockInput(lockRequest);
        }

        private void UnlockInput()
        {
            JellyServiceLocator.InputManager.UnlockInput(_inputLock);
        }

        private void SubscribeToAddMatiesClicked()
        {
            // Removing before adding keeps a single subscription if this runs more than once; the
            // same pattern is used for each view event below.
            JellyServiceLocator.GameplayEventBus.AddMatieClicked -= ClosePopupRequested;
            JellyServiceLocator.GameplayEventBus.AddMatieClicked += ClosePopupRequested;
        }

        private void SubscribeToViewEvents()
        {
            View.SendButtonClicked -= OnSendButtonClicked;
            View.SendButtonClicked += OnSendButtonClicked;

            View.CloseClicked -= OnCloseButtonClicked;
            View.CloseClicked += OnCloseButtonClicked;

            View.InviteFriendsButtonClicked -= OnInviteFriendsButtonClick;
            View.InviteFriendsButtonClicked += OnInviteFriendsButtonClick;
        }

        private void UnsubscribeFromViewEvents()
        {
            View.CloseClicked -= OnCloseButtonClicked;
            View.SendButtonClicked -= OnSendButtonClicked;
            View.InviteFriendsButtonClicked -= OnInviteFriendsButtonClick;
        }

        private void UnsubscribeToAddMatiesClicked()
        {
            JellyServiceLocator.GameplayEventBus.AddMatieClicked -= ClosePopupRequested;
        }

        private void SetInitialState()
        {
            _friendsListDisplayed = false;

            // With no friends the list is never built, so no friend can be selected and the send
            // path cannot be reached.
            if (FriendsManager.Friends.Count <= 0)
            {
                _screenState = NO_FRIENDS;
                View.SwitchToAddMatiesView();
                return;
            }

            _friendsListDisplayed = true;
            FillFriendsList();
            // Send stays disabled until OnFriendSelected receives a friend.
            View.SetSendButtonInteractable(false);
        }

        protected override void ClosePopupRequested()
        {
            ClosePopup();
        }

        private void OnCloseButtonClicked()
        {
            ClosePopup();
        }

        private void ClosePopup()
        {
            // Cancels the auto-close from OnSendButtonClicked so ClosePopup does not run again
            // once the delay ends.
            CoroutineService.StopCoroutine(_waitingForCloseCoroutine);
            UnlockInput();

            string secretKey = null;
            bool filtered = false;

            // When nothing was sent, analytics receives a null key and filtered = false.
            if (_shieldSent)
            {
                secretKey = _currentlySelectedFriend.SecretKey;

                // Any non-empty filter text in the view marks the send as made from a filtered
                // list.
                if (!string.IsNullOrEmpty(View.AppliedFilter))
                {
                    filtered = true;
                }
            }

            JellyServiceLocator.GameplayEventBus.ReportSendFourthShieldFlowFinished(_shieldSent);
            AnalyticsManager.LogShieldSendScreenClosed(secretKey, filtered, _screenState);
            CloseView(View);
        }

        private void FillFriendsList()
        {
            List<ShieldGiftFriend> friends = CreateFacebookFriendsList();
            View.InitializeFriendsList(friends);
        }

        /// <summary>
        /// Wraps each SimplePlayer and hooks its Selected event, so a selection in the view reaches
        /// this mediator.
        /// </summary>
        private List<ShieldGiftFriend> CreateFacebookFriendsList()
        {
            List<ShieldGiftFriend> friends = new List<ShieldGiftFriend>();

            foreach (SimplePlayer friend in FriendsManager.Friends)
            {
                ShieldGiftFriend shieldGiftFriend = new ShieldGiftFriend(friend);
                SubscribeToEvents(shieldGiftFriend);
                friends.Add(shieldGiftFriend);
            }

            return friends;
        }

        private void SubscribeToEvents(ShieldGiftFriend friend)
        {
            friend.Selected -= OnFriendSelected;
            friend.Selected += OnFriendSelected;
        }

        private void OnFriendSelected(ShieldGiftFriend selected)
        {
            // The new friend is stored before the old one is deselected, so the field already
            // holds the new choice when Deselect runs. For example, picking A and then B deselects
            // A and keeps the button enabled.
            ShieldGiftFriend previouslySelected = _currentlySelectedFriend;
            _currentlySelectedFriend = selected;

            if (previouslySelected != null)
            {
                previouslySelected.Deselect();
            }

            View.SetSendButtonInteractable(_currentlySelectedFriend != null);

            SoundManager.PlayFX(AudioManager.SoundFXType.ShieldGainSuccess, false, 0f, 1f);
        }

        private void OnSendButtonClicked()
        {
            // Set before anything else, so any close from here on reports the shield as sent and
            // logs the friend's key.
            _shieldSent = true;

            string secretKey = _currentlySelectedFriend.SecretKey;
            SendShieldSignal.Dispatch(secretKey);

            View.SwitchToShieldSentView();
            // Closes automatically after the view's delay; the handle is kept so an earlier manual
            // close can cancel it.
            _waitingForCloseCoroutine = CoroutineService.WaitFor(() => ClosePopup(), View.CloseAfterSendDelay);
        }

        private void OnInviteFriendsButtonClick()
        {
            // The popup closes and its lock is released before the invite flow opens, tagged with
            // the "nofriends" source.
            ClosePopup();
            JellySingletonHolder<GUIManager, GUIManager>.Instance.InviteFriends("nofriends");
        }
    }
}
