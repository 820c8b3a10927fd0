/*
 * Mediates the popup where the player types in a friend code. While it is enabled it listens for
 * close, search and send-request clicks. A search asks FriendsManager for the player with that
 * code, and the callback tells the view the found player, whether that player can be added, and an
 * error text. Sending a request calls FriendsManager.SendFriendRequest, shows a FriendRequest
 * action popup and closes this one.
 */
namespace PirateKings.Assets.Scripts.Framework.Mediators.Popups
{
    using strange.extensions.mediation.impl;
    using PirateKings.Framework.Mediators;
    using PirateKings.Framework.DataTypes;
    using PirateKings.Input;
    using PirateKings.Managers.Friends;
    using PirateKings.Framework.Services;
    using PirateKings.Assets.Scripts.Framework.Views.Popups;

    public class InsertFriendCodePopupMediator : BasePopupMediator<EmptyPopupData>
    {
        /// <summary>
        /// These are messages passed to the view by OnSearchFriendByCodeComplete, and the order of
        /// the checks there decides which one is used.
        /// </summary>
        private const string CANT_ADD_YOURSELF = "You can’t add yourself.";
        private const string ALREADY_FRIEND = "You are already friends.";
        private const string INVALID_CODE = "No such code, try again.";

        [Inject]
        public InsertFriendCodePopupView View { get; set; }
        [Inject]
        public IFriendsManager FriendsManager { get; set; }
        [Inject]
        public AndroidInputManager AndroidInputManager { get; set; }
        [Inject]
        public IActionPopupManager ActionPopupManager { get; set; }

        public override void OnEnabled()
        {
            base.OnEnabled();
            this.RegisterToViewEvents();
        }

        private bool OnAndroidBackButtonClicked()
        {
            this.ClosePopupRequested();
            return true;
        }

        public override void OnDisabled()
        {
            base.OnDisabled();
            this.UnRegisterFromViewEvents();
            this.AndroidInputManager.OnClosePopup -= this.OnAndroidBackButtonClicked;
        }

        private void RegisterToViewEvents()
        {
            // Detaching before attaching keeps one handler per event if OnEnabled runs more than
            // once.
            View.CloseClicked -= this.OnViewCloseClicked;
            View.CloseClicked += this.OnViewCloseClicked;

            View.SearchButtonClicked -= this.OnSearchClicked;
            View.SearchButtonClicked += this.OnSearchClicked;

            View.SendRequestButtonClicked -= this.OnSendRequestClicked;
            View.SendRequestButtonClicked += this.OnSendRequestClicked;
        }

        private void UnRegisterFromViewEvents()
        {
            View.CloseClicked -= this.OnViewCloseClicked;
            View.SearchButtonClicked -= this.OnSearchClicked;
            View.SendRequestButtonClicked -= this.OnSendRequestClicked;
        }

        protected override void ClosePopupRequested()
        {
            base.ClosePopupRequested();
            this.CloseView(this.View);
        }

        private void OnViewCloseClicked()
        {
            CloseView(View);
        }

        private void OnSearchClicked(string code)
        {
            // Checked before the lookup and captured in the callback. The typed code is compared
            // directly with the player's own ShareCode.
            bool isPlayerCode = (code == FriendsManager.ShareCode);
            FriendsManager.GetPlayerByCode(code, playerFound => this.OnSearchFriendByCodeComplete(playerFound, isPlayerCode));
        }

        private void OnSearchFriendByCodeComplete(SimplePlayer playerFound, bool isPlayerCode)
        {
            string errorMessage = string.Empty;
            // Both flags are false when playerFound is null. playerFoundIsFriend is true only for
            // a player who was found and is not yet in Friends.
            bool isAlreadyFriend = playerFound != null && FriendsManager.Friends.Contains(playerFound);
            bool playerFoundIsFriend = playerFound != null && !isAlreadyFriend;

            // Trace of the outcomes. Own code gives CANT_ADD_YOURSELF even when a player was
            // found. A found player already in Friends gives ALREADY_FRIEND. No player gives
            // INVALID_CODE. A found non-friend leaves the message empty and playerFoundIsFriend
            // true.
            if (isPlayerCode)
            {
                errorMessage = CANT_ADD_YOURSELF;
            }
            else if (isAlreadyFriend)
            {
                errorMessage = ALREADY_FRIEND;
            }
            else if (!playerFoundIsFriend)
            {
                errorMessage = INVALID_CODE;
            }

            View.OnSearchCompleted(playerFound, playerFoundIsFriend, errorMessage);
        }

        private void OnSendRequestClicked(SimplePlayer invitedPlayer)
        {
            FriendsManager.SendFriendRequest(invitedPlayer);
            // The FriendRequest action popup is shown before this popup closes.
            BaseActionPopupData data = new BaseActionPopupData(ActionQueueType.FriendRequest);
            this.ActionPopupManager.Show(data);
            this.CloseView(this.View);
        }
    }
}
