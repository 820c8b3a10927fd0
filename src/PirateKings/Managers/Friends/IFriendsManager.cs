/*
 * Contract for the friends store: synchronous reads of the cached list and count, plus
 * asynchronous server calls. These answer through callbacks, except removal and sending a request,
 * which only log the result.
 */
namespace PirateKings.Managers.Friends
{
    using System;
    using System.Collections.Generic;
    using UniRx;

    /// <summary>
    /// The player's friends ("maties"): the list, friend requests, finding a player by code, share link (FriendsManager).
    /// </summary>
    public interface IFriendsManager
    {
        IReadOnlyReactiveProperty<bool> HasNewFriendRequests { get; }
        /// <summary>
        /// FriendsManager returns its own list, not a copy, so callers see later loads and
        /// removals, and any change they make alters the list itself.
        /// </summary>
        List<SimplePlayer> Friends { get; }
        int FriendsCount { get; }
        string ShareCode { get; }

        void LoadFriends();
        SimplePlayer GetFriendBySecretKey(string secretKey);
        void GetFriendRequests(Action<ICollection<FriendRequest>> callback);
        void ApproveFriendRequest(SimplePlayer friend, Action<bool> callback);
        void DeclineFriendRequest(string friendSecretKey, Action<bool> callback);
        void RemoveFriend(string friendSecretKey);
        void GetPlayerByCode(string code, Action<SimplePlayer> callback);
        void SendFriendRequest(SimplePlayer player);
        void GetShareLink(Action<string> callback);
    }
}
