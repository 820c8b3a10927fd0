/*
 * Keeps the latest list of received gifts from the server and answers lookups from it. Claims are
 * not made here; they are dispatched as a signal carrying the gift id. GetAllFriends joins the
 * friends list with the gift data's already-sent players and marks each friend by whether their
 * key is among them. The new-gifts flag is read straight from GiftDataManager.
 */
using System;
using System.Collections.Generic;
using JellyTools.Extensions;
using PirateKings.Framework.Signals.Gifting;
using PirateKings.Managers.Friends;
using UniRx;
using Web_Service.ServerObjects.DataObjects;

namespace PirateKings.Managers.Gifting
{
    /// <summary>
    /// The player's gifts: asks the server for the gifts received and keeps them for lookups,
    /// sends a claim through ClaimGiftSignal (ClaimGiftCommand), and lists the friends a gift can be sent to
    /// (a friend already sent a gift today can't be picked again).
    /// </summary>
    public class GiftingManager : IGiftingManager
    {
        /// <summary>
        /// Filled only by GetUserGifts, so before its first answer TryGetGiftData finds nothing.
        /// </summary>
        private readonly List<GiftData> _gifts = new List<GiftData>();

        [Inject]
        public CKMClient CkmClient { get; set; }

        [Inject]
        public GiftDataManager GiftDataManager { get; set; }

        [Inject]
        public IFriendsManager FriendsManager { get; set; }

        [Inject]
        public ClaimGiftSignal ClaimGiftSignal { get; set; }

        public IReadOnlyReactiveProperty<bool> HasNewGifts
        {
            get { return GiftDataManager.HasNewGifts; }
        }

        public void GetUserGifts(Action<List<GiftData>> callback)
        {
            CkmClient.GetGifts(response =>
            {
                // Cleared before the validity check, so a failed fetch leaves no gifts and the
                // callback gets an empty list.
                _gifts.Clear();
                if (response.IsValid && response.Gifts != null)
                {
                    _gifts.AddRange(response.Gifts);
                }
                else if (!response.IsValid)
                {
                    Debugger.Log("GiftingManager: failed to get the gifts", Debugger.LogLevelType.Error);
                }

                // Callers get a copy, so changing it leaves the lookup list intact.
                callback.SafeInvoke(new List<GiftData>(_gifts));
            });
        }

        public bool TryGetGiftData(string giftId, out GiftData gift)
        {
            gift = _gifts.Find(g => g.GiftId == giftId);
            return gift != null;
        }

        public void ClaimGift(string giftId)
        {
            // The local gift list isn't changed by a claim.
            ClaimGiftSignal.Dispatch(giftId);
        }

        public List<GiftFriend> GetAllFriends()
        {
            // Player ids from the gift data are matched against friends' secret keys. Example: if
            // the gift data lists X and Y, a friend with key X is marked as already sent to and
            // one with key Z is not; with no gift data yet, no friend is marked.
            var alreadySentTo = new HashSet<string>();
            var giftData = GiftDataManager.GetGiftDataResponse;
            if (giftData != null && giftData.AlreadySentGiftTo != null)
            {
                foreach (var player in giftData.AlreadySentGiftTo)
                {
                    alreadySentTo.Add(player.PlayerId);
                }
            }

            var friends = new List<GiftFriend>();
            foreach (var friend in FriendsManager.Friends)
            {
                friends.Add(new GiftFriend(friend, alreadySentTo.Contains(friend.SecretKey)));
            }
            return friends;
        }
    }
}
