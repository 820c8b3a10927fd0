/*
 * Runs the My Maties tab. On enable it copies the friends manager's friends into view data, shows
 * either the empty state or the list, then subscribes to view and bus events. Removing a friend
 * takes two steps. A delete click on a list item opens the remove-friend popup. When that popup
 * reports confirmation on the event bus, this mediator drops the entry, tells the friends manager
 * and rebuilds the view from the trimmed list. The ribbon and Add New buttons close the screen,
 * and Add New then opens the invite popup.
 */
using System.Collections;
using System.Collections.Generic;
using JellyTools.Extensions;
using PirateKings.Assets.Framework.Views.Abstract;
using PirateKings.Assets.Framework.Views.ScrollList.Implementation;
using PirateKings.Assets.Scripts.Events;
using PirateKings.Assets.Scripts.GUI.TopWoodBar;
using PirateKings.Assets.Scripts.Static.Variables;
using PirateKings.Framework.DataTypes;
using PirateKings.Framework.Services;
using PirateKings.Framework.Views.FriendsConnect;
using PirateKings.Framework.Views.FriendsConnect.SearchView;
using PirateKings.Game.Events;
using PirateKings.Managers.Analytics;
using PirateKings.Managers.Friends;
using UnityEngine;
using strange.extensions.mediation.impl;

namespace PirateKings.Framework.Mediators.FriendsConnect
{
	public class MyMatiesMediator : Mediator
	{
		/// <summary>
		/// A local copy of the shown friend list; removals edit it directly rather than re-reading
		/// FriendsManager.Friends.
		/// </summary>
		private List<MyMatiesViewData> _friends;

		[Inject]
		public IFriendsManager FriendsManager { get; set; }

		[Inject]
		public ITopWoodBar TopWoodBar { get; set; }

		[Inject]
		public IPopupManager PopupManager { get; set; }

		[Inject]
		public MyMatiesView View { get; set; }

		[Inject]
		public ICoroutineService CoroutineService { get; set; }

		[Inject]
		public IFriendsConnectorEventBus FriendsConnectorEventBus { get; set; }

		public override void OnEnabled()
		{
			base.OnEnabled();
			// The data must be built before InitializeView, which branches on whether _friends has
			// entries.
			SetupFriends();
			InitializeView();
			SubscribeToEvents();
		}

		private void SetupFriends()
		{
			var friends = FriendsManager.Friends;
			_friends = new List<MyMatiesViewData>();

			foreach (var friend in friends)
			{
				_friends.Add(new MyMatiesViewData(friend));
			}
		}

		private void InitializeView()
		{
			// This also reruns after each removal, so deleting the last friend switches the view
			// to its no-friends state.
			if (_friends.IsNullOrEmpty())
			{
				View.SetNoFriendsState();
			}
			else
			{
				View.SetWithFriendsView();
				View.InitializeFriendsList(_friends);
			}
		}

		private void SubscribeToEvents()
		{
			TopWoodBar.RibbonButtonClicked -= OnWoodBarRibbonClicked;
			TopWoodBar.RibbonButtonClicked += OnWoodBarRibbonClicked;

			View.OnAddNewButton -= MyMatiesViewOnOnAddNewButton;
			View.OnAddNewButton += MyMatiesViewOnOnAddNewButton;

			FriendsConnectorEventBus.MyMatiesListItemDeleteClicked -= FriendsConnectorMyMatiesListItemDeleteClicked;
			FriendsConnectorEventBus.MyMatiesListItemDeleteClicked += FriendsConnectorMyMatiesListItemDeleteClicked;

			FriendsConnectorEventBus.RemovePlayerConfirmedClicked -= FriendsConnectorRemovePlayerConfirmedClicked;
			FriendsConnectorEventBus.RemovePlayerConfirmedClicked += FriendsConnectorRemovePlayerConfirmedClicked;
		}

		private void FriendsConnectorRemovePlayerConfirmedClicked(MyMatiesViewData myMatiesViewData)
		{
			// Removes the entry equal to the one handed to the popup; with no match, List.Remove
			// leaves the list unchanged.
			_friends.Remove(myMatiesViewData);
			FriendsManager.RemoveFriend(myMatiesViewData.SimplePlayer.SecretKey);

			View.ClearSearchInputField();
			InitializeView();
		}

		private void OnWoodBarRibbonClicked()
		{
			View.Close();
			CoroutineService.StartCoroutine(TopWoodBar.Close(string.Empty));
		}

		private void MyMatiesViewOnOnAddNewButton()
		{
			CoroutineService.StartCoroutine(ClosePopupAndOpenInviteFriends());
		}

		private IEnumerator ClosePopupAndOpenInviteFriends()
		{
			AnalyticsManager.LogMyMatiesClosed(FriendsManager.FriendsCount);
			View.Close();
			CoroutineService.StartCoroutine(TopWoodBar.Close(string.Empty));
			// Waits 0.6 seconds so the screen and bar start closing before the invite popup
			// appears.
			yield return new WaitForSeconds(0.6f);
			PopupManager.ShowPopup(PopupNamesType.InviteMaties);
			AnalyticsManager.LogMatiesInviteScreenOpen(InviteMatiesSource.MyMaties);
		}

		private void FriendsConnectorMyMatiesListItemDeleteClicked(MyMatiesViewData myMatiesViewData)
		{
			// Nothing is removed here; the popup raises RemovePlayerConfirmedClicked on the bus if
			// the player confirms.
			PopupManager.ShowPopup(PopupNamesType.RemoveFriend, new RemoveFriendPopupData(myMatiesViewData));
		}

		public override void OnDisabled()
		{
			base.OnDisabled();
			UnsubscribeFromEvents();
		}

		private void UnsubscribeFromEvents()
		{
			TopWoodBar.RibbonButtonClicked -= OnWoodBarRibbonClicked;
			View.OnAddNewButton -= MyMatiesViewOnOnAddNewButton;
			FriendsConnectorEventBus.MyMatiesListItemDeleteClicked -= FriendsConnectorMyMatiesListItemDeleteClicked;
			FriendsConnectorEventBus.RemovePlayerConfirmedClicked -= FriendsConnectorRemovePlayerConfirmedClicked;
		}
	}
}
