/*
 * Fills the friend-requests tab. On enable it shows a loading state and asks the friends manager
 * for requests, then wraps each request in view data, logs how many are new out of the total and
 * hands the list to the view. Aye and Nay clicks come from the shared event bus and go to the
 * friends manager, and the view's request count is refreshed straight after. The ribbon and Invite
 * More buttons both close this screen and the top wood bar; Invite More then opens the invite
 * popup.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using PirateKings.Assets.Framework.Views.Abstract;
using PirateKings.Assets.Framework.Views.ScrollList.Implementation;
using PirateKings.Assets.Scripts.GUI.TopWoodBar;
using PirateKings.Framework.DataTypes;
using PirateKings.Framework.Services;
using PirateKings.Framework.Views.FriendsConnect;
using PirateKings.Game.Events;
using PirateKings.Managers.Analytics;
using PirateKings.Managers.Friends;
using UnityEngine;
using strange.extensions.mediation.impl;

namespace PirateKings.Framework.Mediators.FriendsConnect
{
	public class MatiesRequestsMediator : Mediator
	{
		[Inject]
		public ITopWoodBar TopWoodBar { get; set; }

		[Inject]
		public ICoroutineService CoroutineService { get; set; }

		[Inject]
		public IFriendsManager FriendsManager { get; set; }

		[Inject]
		public IPopupManager PopupManager { get; set; }

		[Inject]
		public IFriendsConnectorEventBus FriendsConnectorEventBus { get; set; }

		[Inject]
		public MatiesRequestsView View { get; set; }

		/// <summary>
		/// Rebuilt each time requests arrive, with one entry per request in the order the manager
		/// returns them.
		/// </summary>
		private List<MatiesRequestViewData> _requestsViewData;

		public override void OnEnabled()
		{
			base.OnEnabled();
			SubscribeToEvents();
			View.SetLoadingState();
			// The list is only filled in this callback, so the view stays in its loading state
			// until the manager responds.
			FriendsManager.GetFriendRequests(InitializeMatiesRequestsView);
		}

		private void InitializeMatiesRequestsView(ICollection<FriendRequest> friendRequests)
		{
			_requestsViewData = new List<MatiesRequestViewData>();

			foreach (var friendRequest in friendRequests)
			{
				_requestsViewData.Add(new MatiesRequestViewData(friendRequest));
			}

			// For example, 5 requests with 2 flagged new logs 2 and 5.
			var requestCount = friendRequests.Count(request => request.IsNew);
			AnalyticsManager.LogMatiesRequestsCount(requestCount, friendRequests.Count);

			View.InitializeRequestsList(_requestsViewData);
		}

		private void SubscribeToEvents()
		{
			// Each handler is detached before it is attached, so re-enabling never doubles a
			// subscription.
			TopWoodBar.RibbonButtonClicked -= OnWoodBarRibbonClicked;
			TopWoodBar.RibbonButtonClicked += OnWoodBarRibbonClicked;
			FriendsConnectorEventBus.RequestNayButtonClicked -= OnRequestNayButtonClicked;
			FriendsConnectorEventBus.RequestNayButtonClicked += OnRequestNayButtonClicked;
			FriendsConnectorEventBus.RequestAyeButtonClicked -= OnRequestAyeButtonClicked;
			FriendsConnectorEventBus.RequestAyeButtonClicked += OnRequestAyeButtonClicked;
			View.InviteMoreButtonClicked -= OnInviteMoreButtonClicked;
			View.InviteMoreButtonClicked += OnInviteMoreButtonClicked;
		}

		private void OnInviteMoreButtonClicked()
		{
			CoroutineService.StartCoroutine(ClosePopupAndOpenInviteFriends());
		}

		private IEnumerator ClosePopupAndOpenInviteFriends()
		{
			AnalyticsManager.LogMyMatiesClosed(FriendsManager.FriendsCount);
			View.Close();
			CoroutineService.StartCoroutine(TopWoodBar.Close(string.Empty));
			// The 0.6 second wait lets the close coroutines run before the invite popup opens.
			yield return new WaitForSeconds(0.6f);
			PopupManager.ShowPopup(PopupNamesType.InviteMaties);
			AnalyticsManager.LogMatiesInviteScreenOpen(InviteMatiesSource.MyMaties);
		}

		private void OnRequestNayButtonClicked(MatiesRequestViewData data)
		{
			FriendsManager.DeclineFriendRequest(data.FriendRequest.Friend.SecretKey, OnFriendRequestCallback);
			// The count text is refreshed as soon as the request is sent, not in
			// OnFriendRequestCallback.
			View.RefreshTotalRequestsCountText();
		}

		private void OnRequestAyeButtonClicked(MatiesRequestViewData data)
		{
			FriendsManager.ApproveFriendRequest(data.FriendRequest.Friend, OnFriendRequestCallback);
			View.RefreshTotalRequestsCountText();
		}

		private void OnWoodBarRibbonClicked()
		{
			// Logs the current friend count as the screen closes, the same log that the invite
			// path sends.
			AnalyticsManager.LogMyMatiesClosed(FriendsManager.FriendsCount);
			View.Close();
			CoroutineService.StartCoroutine(TopWoodBar.Close(string.Empty));
		}

		private void OnFriendRequestCallback(bool isValidResponse)
		{
		}

		public override void OnDisabled()
		{
			base.OnDisabled();
			UnsubscribeFromEvents();
		}

		private void UnsubscribeFromEvents()
		{
			TopWoodBar.RibbonButtonClicked -= OnWoodBarRibbonClicked;
			FriendsConnectorEventBus.RequestNayButtonClicked -= OnRequestNayButtonClicked;
			FriendsConnectorEventBus.RequestAyeButtonClicked -= OnRequestAyeButtonClicked;
			View.InviteMoreButtonClicked -= OnInviteMoreButtonClicked;
		}
	}
}
