/*
 * A confirmation popup for removing a friend, opened with the chosen list item as its data. Yes
 * removes the friend through the friends manager, reports the confirmation on the event bus so the
 * My Maties list can update, then closes the popup. Cancel and the Android back button only close
 * it.
 */
using PirateKings.Assets.Scripts.GUI.Popup;
using PirateKings.Framework.DataTypes;
using PirateKings.Framework.Services;
using PirateKings.Framework.Views.FriendsConnect;
using PirateKings.Game.Events;
using PirateKings.Managers.Friends;

namespace PirateKings.Framework.Mediators.FriendsConnect
{
	public class RemoveFriendPopupMediator : BasePopupMediator<RemoveFriendPopupData>
	{
		[Inject]
		public IFriendsConnectorEventBus FriendsConnectorEventBus { get; set; }

		[Inject]
		public RemoveFriendPopupView View { get; set; }

		[Inject]
		public AndroidInputManager AndroidInputManager { get; set; }

		[Inject]
		public IFriendsManager FriendsManager { get; set; }

		public override void OnEnabled()
		{
			base.OnEnabled();
			// PopupData.ViewData is the list item that was passed in when the popup was shown.
			View.InitializeView(PopupData.ViewData);
			SubscribeToViewEvents();
		}

		private void SubscribeToViewEvents()
		{
			View.YesButtonClicked -= ViewOnYesButtonClicked;
			View.YesButtonClicked += ViewOnYesButtonClicked;

			View.CancelButtonClicked -= ViewOnCancelButtonClicked;
			View.CancelButtonClicked += ViewOnCancelButtonClicked;

			AndroidInputManager.OnClosePopup -= AndroidInputManagerOnOnClosePopup;
			AndroidInputManager.OnClosePopup += AndroidInputManagerOnOnClosePopup;
		}

		/// <summary>
		/// Android back is handled like Cancel, and the method returns true after closing.
		/// </summary>
		private bool AndroidInputManagerOnOnClosePopup()
		{
			CloseView(View);
			return true;
		}

		public override void OnDisabled()
		{
			base.OnDisabled();
			UnsubscribeToViewEvents();
		}

		private void UnsubscribeToViewEvents()
		{
			View.YesButtonClicked -= ViewOnYesButtonClicked;
			View.CancelButtonClicked -= ViewOnCancelButtonClicked;
			AndroidInputManager.OnClosePopup -= AndroidInputManagerOnOnClosePopup;
		}

		private void ViewOnCancelButtonClicked()
		{
			CloseView(View);
		}

		private void ViewOnYesButtonClicked()
		{
			FriendsManager.RemoveFriend(PopupData.ViewData.SimplePlayer.SecretKey);
			// Listeners receive the same view data the popup was opened with, so My Maties can
			// match and remove its list entry.
			FriendsConnectorEventBus.ReportRemovePlayerConfirmedClicked(PopupData.ViewData);
			CloseView(View);
		}
	}
}
