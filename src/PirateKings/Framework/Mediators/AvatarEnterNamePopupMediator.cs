/*
 * EnteredName and PickedAvatar are shared between the handlers. The avatar buttons set
 * PickedAvatar, and confirming a name sends both values to the server. Only a valid reply writes
 * them into the player metadata and the avatar inventory before the popup closes. The buttons are
 * locked while the request is pending and unlocked again if it fails.
 */
using JellyTools;
using PirateKings.Framework.DataTypes;
using PirateKings.Framework.Views;

namespace PirateKings.Framework.Mediators
{
    /// <summary>
    /// The pirate name popup: the player picks one of the two first avatars and confirms a name; the server takes both
    /// (ChangeName) and the popup closes (an empty name or no avatar keeps it open).
    /// </summary>
    public class AvatarEnterNamePopupMediator : BasePopupMediator<EmptyPopupData>
    {
        [Inject]
        public AvatarEnterNamePopupView View { get; set; }

        public string EnteredName { get; private set; }

        public string PickedAvatar { get; private set; }

        protected override void Initialize()
        {
            View.NameConfirmed += OnNameConfirmed;
            View.FirstAvatarButtons.LeftPirateButtonClick += OnAvatarPicked;
            View.FirstAvatarButtons.RightPirateButtonClick += OnAvatarPicked;
            // Requires FirstAvatarIds to hold at least two ids: index 0 feeds the left button and
            // index 1 the right.
            View.FirstAvatarButtons.SetupLeftButton(View.FirstAvatarIds[0], null);
            View.FirstAvatarButtons.SetupRightButton(View.FirstAvatarIds[1], null);
        }

        protected override void Remove()
        {
            View.NameConfirmed -= OnNameConfirmed;
            View.FirstAvatarButtons.LeftPirateButtonClick -= OnAvatarPicked;
            View.FirstAvatarButtons.RightPirateButtonClick -= OnAvatarPicked;
        }

        private void OnAvatarPicked(string avatarId)
        {
            PickedAvatar = avatarId;
            // Any id other than the left one selects the right button, so only one of the two
            // buttons is selected at a time.
            bool isLeft = avatarId == View.FirstAvatarIds[0];
            if (isLeft)
            {
                View.FirstAvatarButtons.SelectLeftButton();
                View.FirstAvatarButtons.UnselectRightButton();
            }
            else
            {
                View.FirstAvatarButtons.SelectRightButton();
                View.FirstAvatarButtons.UnselectLeftButton();
            }
        }

        private void OnNameConfirmed(string pirateName)
        {
            // Whitespace-only names are rejected as well; if no avatar has been picked yet,
            // confirming does nothing.
            if (string.IsNullOrEmpty(pirateName) || pirateName.Trim().Length == 0 || PickedAvatar == null)
            {
                return;
            }

            EnteredName = pirateName.Trim();
            // Locks the avatar choice until the server answers, so PickedAvatar cannot change
            // while a request carrying it is pending.
            View.FirstAvatarButtons.SetInteractable(false);
            JellyServiceLocator.CkmClient.ChangeName(EnteredName, PickedAvatar, OnNameChanged);
        }

        private void OnNameChanged(EnterNameResponse response)
        {
            // On failure nothing local changes; the popup stays open with the buttons unlocked for
            // another try.
            if (response.IsConnectionFailure || !response.IsValid)
            {
                View.FirstAvatarButtons.SetInteractable(true);
                return;
            }

            GameManager.Instance.PlayerMetadata.Name = EnteredName;
            GameManager.Instance.PlayerMetadata.PirateAvatar = PickedAvatar;
            JellyServiceLocator.PirateAvatarsInventory.SetCurrentPlayerAvatar(PickedAvatar);
            Debugger.Log("Pirate name entered: " + EnteredName + ", first avatar: " + PickedAvatar);
            CloseView(View);
        }
    }
}
