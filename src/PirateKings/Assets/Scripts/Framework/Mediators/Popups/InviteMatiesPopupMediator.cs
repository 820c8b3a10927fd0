/*
 * Mediates the invite popup that shows the player's share code. OnEnabled hooks the close, share
 * and add-by-code buttons, locks input to UI-only, writes FriendsManager.ShareCode to the view,
 * and subscribes OnAndroidBackButtonClicked to AndroidInputManager.OnClosePopup. OnDisabled undoes
 * each of these. Sharing fetches a share link through a callback, and if a link arrives it logs it
 * and passes a formatted message to the share service. Add-by-code opens the InsertFriendCode
 * popup.
 */
namespace PirateKings.Assets.Scripts.Framework.Mediators.Popups
{
    using PirateKings.Assets.Scripts.Framework.Views.Popups;
    using PirateKings.Input;
    using PirateKings.Managers.Friends;
    using PirateKings.Framework.Mediators;
    using PirateKings.Framework.DataTypes;
    using PirateKings.Framework.Services;
    using JellyTools.ShareGame;
    using strange.extensions.mediation.impl;

    public class InviteMatiesPopupMediator : BasePopupMediator<EmptyPopupData>
    {
        /// <summary>
        /// Title and body of the shared message; the placeholder in the body takes the share link.
        /// </summary>
        private const string SHARE_MY_CODE_MESSAGE_TITLE = "Pirate Kings";
        private const string SHARE_MY_CODE_MESSAGE_BODY = "Let’s be mateys: {0}";
        
        [Inject]
        public InviteMatiesPopupView View { get; set; }
        [Inject]
        public ILegacyInputManager InputManager { get; set; }
        [Inject]
        public IPopupManager PopupManager { get; set; }
        [Inject]
        public IShareGameManager ShareGameService { get; set; }
        [Inject]
        public IFriendsManager FriendsManager { get; set; }
        [Inject]
        public AndroidInputManager AndroidInputManager { get; set; }

        private InputLockObject _inputLock;

        public override void OnEnabled()
        {
            base.OnEnabled();
            RegisterToViewEvents();
            _inputLock = InputManager.LockInput(
                new InputLockRequest(
                    InputMode.UGuiOnly,
                    "Invite Maties Popup",
                    "Invite Maties Popup Show", false));
            SetShareCodeInView();
            // Subscribed on every enable and removed in OnDisabled, so each enabled period has one
            // subscription.
            this.AndroidInputManager.OnClosePopup += this.OnAndroidBackButtonClicked;
        }

        /// <summary>
        /// Routes the AndroidInputManager close request through ClosePopupRequested, the same path
        /// as other close requests.
        /// </summary>
        private bool OnAndroidBackButtonClicked()
        {
            this.ClosePopupRequested();
            return true;
        }

        /// <summary>
        /// Runs the base behaviour first, then closes the view through the same handler the close
        /// button uses.
        /// </summary>
        protected override void ClosePopupRequested()
        {
            base.ClosePopupRequested();
            this.OnViewCloseClicked();
        }

        private void SetShareCodeInView()
        {
            View.SetShareCode(FriendsManager.ShareCode);
        }

        public override void OnDisabled()
        {
            base.OnDisabled();
            UnRegisterFromViewEvents();
            // The lock taken in OnEnabled is released here, so input returns whenever the popup is
            // disabled, however it was closed.
            InputManager.UnlockInput(_inputLock);
            this.AndroidInputManager.OnClosePopup -= this.OnAndroidBackButtonClicked;
        }

        private void UnRegisterFromViewEvents()
        {
            View.CloseClicked -= this.OnViewCloseClicked;
            View.AddFriendByCodeClicked -= this.OnAddFriendByCode;
            View.ShareMyCodeClicked -= this.OnShareMyCodeClicked;
        }

        private void RegisterToViewEvents()
        {
            View.CloseClicked -= this.OnViewCloseClicked;
            View.CloseClicked += this.OnViewCloseClicked;
            View.ShareMyCodeClicked -= this.OnShareMyCodeClicked;
            View.ShareMyCodeClicked += this.OnShareMyCodeClicked;
            View.AddFriendByCodeClicked -= this.OnAddFriendByCode;
            View.AddFriendByCodeClicked += this.OnAddFriendByCode;
        }

        private void OnShareMyCodeClicked(ShareMyCodeButtonType buttonType)
        {
            // The button type is captured so that the analytics call in the callback records which
            // share button started the share.
            FriendsManager.GetShareLink(shareLink => this.OnShareLinkReceived(shareLink, buttonType));
        }

        private void OnShareLinkReceived(string shareLink, ShareMyCodeButtonType buttonType)
        {
            // A null or empty link makes the click do nothing: there is no analytics event and no
            // share.
            if (!string.IsNullOrEmpty(shareLink))
            {
                AnalyticsManager.LogShareMyCodeClicked(shareLink, buttonType);
                ShareGameService.ShareMessage(SHARE_MY_CODE_MESSAGE_TITLE, string.Format(SHARE_MY_CODE_MESSAGE_BODY, shareLink));
            }
        }

        private void OnAddFriendByCode()
        {
            // This popup stays open while the friend-code popup is shown through PopupManager.
            PopupManager.ShowPopup(PopupNamesType.InsertFriendCode);
        }

        private void OnViewCloseClicked()
        {
            CloseView(View);
        }
    }
}
