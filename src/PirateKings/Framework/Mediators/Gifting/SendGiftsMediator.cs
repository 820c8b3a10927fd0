/*
 * Runs the send tab through its view states. On enable it fetches gift data and keeps only the
 * first gift box; a box click loads and sorts the friends list; send collects the selected
 * friends' keys and posts them. _giftBox and _friends carry state between these handlers, so a box
 * must be loaded and clicked before send finds anyone. A valid send reply switches to the sent
 * state, refetches gift data and reports through the gifting event bus.
 */
using System.Collections.Generic;
using PirateKings.Assets.Scripts.GUI.TopWoodBar.Gifts;
using PirateKings.Framework.Views.Gifting;
using PirateKings.Game.Events;
using PirateKings.Managers.Gifting;
using strange.extensions.mediation.impl;
using Web_Service.ServerObjects.DataObjects;

namespace PirateKings.Framework.Mediators.Gifting
{
    /// <summary>
    /// The send tab: shows the server's gift box; its click lists the maties to pick; send sends the box to the picked
    /// ones (SendGiftBox), then the gift data is asked again (who was sent one today) and the screen goes to its collect tab.
    /// </summary>
    public class SendGiftsMediator : Mediator
    {
        [Inject]
        public SendGiftsView View { get; set; }

        [Inject]
        public IGiftingManager GiftingManager { get; set; }

        [Inject]
        public GiftDataManager GiftDataManager { get; set; }

        [Inject]
        public GiftBoxImageLoader GiftBoxImageLoader { get; set; }

        [Inject]
        public CKMClient CkmClient { get; set; }

        [Inject]
        public IGiftingEventBus GiftingEventBus { get; set; }

        private GiftBoxData _giftBox;
        private List<GiftFriend> _friends;

        public override void OnEnabled()
        {
            base.OnEnabled();
            View.GiftBoxClicked += OnGiftBoxClicked;
            View.SendClicked += OnSendClicked;
            View.SetState(SendGiftsViewState.GiftSelection);
            AnalyticsManager.GiftSendScreenState = GiftSendScreenState.Send;
            // The fetch runs on every enable, so the box title and image are loaded again each
            // time the tab opens.
            GiftDataManager.GetGiftData(response =>
            {
                // An invalid or empty reply leaves _giftBox null, and a null _giftBox makes box
                // clicks do nothing.
                if (!response.IsValid || response.GiftBoxes == null || response.GiftBoxes.Count == 0)
                {
                    return;
                }
                _giftBox = response.GiftBoxes[0];
                View.SetGiftBox(_giftBox.Title);
                // Index 0 is passed and then ignored by the callback, since only one box image is
                // shown.
                GiftBoxImageLoader.LoadImageData(0, _giftBox.ImageURL, (sprite, index) => View.SetGiftBoxImage(sprite));
            });
        }

        public override void OnDisabled()
        {
            base.OnDisabled();
            View.GiftBoxClicked -= OnGiftBoxClicked;
            View.SendClicked -= OnSendClicked;
        }

        private void OnGiftBoxClicked()
        {
            if (_giftBox == null)
            {
                return;
            }
            _friends = GiftingManager.GetAllFriends();
            // GiftFriend.Comparer sets the order; the send handler later reads the selection flags
            // on these same entries.
            _friends.Sort(new GiftFriend.Comparer());
            AnalyticsManager.SetNumOfGiftableFriends(_friends);
            View.InitializeFriendsList(_friends);
            View.SetState(SendGiftsViewState.FriendSelection);
            AnalyticsManager.LogGiftSendScreenOpen(_giftBox.Id);
        }

        private void OnSendClicked()
        {
            var players = new List<GiftPlayer>();
            // A send before any box click finds no friends and returns at the count check.
            foreach (var friend in _friends ?? new List<GiftFriend>())
            {
                if (friend.IsSelected)
                {
                    players.Add(new GiftPlayer { PlayerId = friend.SecretKey });
                }
            }
            if (players.Count == 0)
            {
                return;
            }

            string giftBoxId = _giftBox.Id;
            AnalyticsManager.NumberofGiftsSent = players.Count;
            // Sent-all is true when the selection size equals the giftable count recorded at the
            // last box click.
            AnalyticsManager.GiftingSentAll = players.Count == AnalyticsManager.NumberOfGiftableFriends;
            CkmClient.SendGiftBox(giftBoxId, players, response =>
            {
                if (!response.IsValid)
                {
                    Debugger.Log("SendGifts: the gift wasn't sent: " + response.ErrorCode, Debugger.LogLevelType.Error);
                    return;
                }
                Debugger.Log("SendGifts: a " + giftBoxId + " gift sent to " + players.Count + " maties");
                AnalyticsManager.LogGiftsSent(response, giftBoxId);
                View.SetState(SendGiftsViewState.GiftSent);
                // Gift data is requested again with no callback passed here.
                GiftDataManager.GetGiftData();
                GiftingEventBus.ReportGiftsSentAndShouldGoToClaimScreen();
            });
        }
    }
}
