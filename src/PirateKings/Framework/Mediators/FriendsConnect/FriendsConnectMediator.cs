/*
 * Drives the friends screen's two tabs from the top wood bar. On enable it picks the starting tab
 * from whether new friend requests exist, shows it, marks the matching toggle and logs the screen
 * open. Later tab clicks run a coroutine that locks input, hides the current content, swaps it and
 * shows the new one. _woodBarContentType is the active tab, and both paths read and write it.
 */
using System.Collections;
using PirateKings.Assets.Framework.Views.Abstract;
using PirateKings.Assets.Scripts.GUI.TopWoodBar;
using PirateKings.Framework.Mediators.Popup.MoreSweet;
using PirateKings.Framework.Services;
using PirateKings.Framework.Views.FriendsConnect;
using PirateKings.Input;
using PirateKings.Managers.Friends;
using strange.extensions.mediation.impl;

namespace PirateKings.Framework.Mediators.FriendsConnect
{
	public class FriendsConnectMediator : Mediator
	{
		[Inject]
		public IFriendsManager FriendsManager { get; set; }

		[Inject]
		public ITopWoodBar TopWoodBar { get; set; }

		[Inject]
		public FriendsConnectView View { get; set; }

		[Inject]
		public ILegacyInputManager InputManager { get; set; }

		[Inject]
		public AudioManager AudioManager { get; set; }

		/// <summary>
		/// Set before the switch coroutine starts, so a repeat click on the same tab during a
		/// transition is ignored.
		/// </summary>
		private WoodBarDoableViewType _woodBarContentType;
		private InputLockObject _inputLock;

		public override void OnEnabled()
		{
			SubscribeToTopWoodBarEvents();
			ShowView();
		}

		private void SubscribeToTopWoodBarEvents()
		{
			// Removing first keeps the handler attached once if OnEnabled runs again without an
			// OnDisabled in between.
			TopWoodBar.WoodbarButtonClicked -= TopWoodBarButtonClicked;
			TopWoodBar.WoodbarButtonClicked += TopWoodBarButtonClicked;
		}

		private void TopWoodBarButtonClicked(int buttonId)
		{
			// Button ids map straight onto enum values, so the bar's button order must match
			// WoodBarDoableViewType.
			var newContentType = (WoodBarDoableViewType) buttonId;
			if (_woodBarContentType != newContentType)
			{
				_woodBarContentType = newContentType;
				StartCoroutine(SwitchContent(newContentType));
			}
		}

		private void ShowView()
		{
			var hasNewFriendRequests = FriendsManager.HasNewFriendRequests.Value;
			// New requests open the Requests tab (Right); otherwise the screen opens on My Maties
			// (Left).
			_woodBarContentType = hasNewFriendRequests ? WoodBarDoableViewType.Right : WoodBarDoableViewType.Left;

			View.SetContent(_woodBarContentType);
			StartCoroutine(View.ShowContent());

			var mieteType = string.Empty;
			// Toggle index 0 pairs with Left and 1 with Right; any other value leaves the
			// analytics label empty.
			switch (_woodBarContentType)
			{
				case WoodBarDoableViewType.Left:
					TopWoodBar.SetToggleButton(0, true);
					mieteType = "MyMaties";
					break;
				case WoodBarDoableViewType.Right:
					TopWoodBar.SetToggleButton(1, true);
					mieteType = "Requests";
					break;
			}

			AnalyticsManager.LogMyMatiesScreenOpen(View.OpeningSource, mieteType, FriendsManager.FriendsCount);
		}

		private IEnumerator SwitchContent(WoodBarDoableViewType contentType)
		{
			// Input stays locked until the new content has finished showing, so taps cannot land
			// mid-transition.
			_inputLock = InputManager.LockInput(new InputLockRequest(InputMode.None, "Friends Connect", "Friends Connect switch content"));
			AudioManager.PlayFX(AudioManager.SoundFXType.TopMenuChange);
			yield return View.HideContent(false);
			View.SetContent(contentType);
			yield return View.ShowContent();
			InputManager.UnlockInput(_inputLock);
		}

		public override void OnDisabled()
		{
			base.OnDisabled();
			UnSubscribeFromTopWoodBarEvents();
		}

		private void UnSubscribeFromTopWoodBarEvents()
		{
			TopWoodBar.WoodbarButtonClicked -= TopWoodBarButtonClicked;
		}
	}
}
