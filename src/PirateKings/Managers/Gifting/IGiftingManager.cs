using System;
using System.Collections.Generic;
using UniRx;
using Web_Service.ServerObjects.DataObjects;

namespace PirateKings.Managers.Gifting
{
    /// <summary>
    /// The player's gifts: the new-gifts flag, the gifts received, claiming one, the friends a gift can go to (GiftingManager).
    /// </summary>
    public interface IGiftingManager
    {
        IReadOnlyReactiveProperty<bool> HasNewGifts { get; }

        void GetUserGifts(Action<List<GiftData>> callback);
        bool TryGetGiftData(string giftId, out GiftData gift);
        void ClaimGift(string giftId);
        List<GiftFriend> GetAllFriends();
    }
}
