/*
 * Holds the friends list in memory and wraps the friend server calls. LoadFriends sends the
 * timestamp of the last full list and replaces the list only when the server reports a change.
 * Approving a request adds to the list and removing a friend takes from it straight away. The
 * other calls pass the server's answer to their callbacks or only log it. Every server response,
 * whatever call caused it, updates the new-requests flag through the OnServerResponse subscription
 * made after injection.
 */
namespace PirateKings.Managers.Friends
{
    using System;
    using System.Collections.Generic;
    using global::Assets.Scripts.Web_Service.ServerObjects.Responses;
    using JellyTools.Extensions;
    using PirateKings.Assets.Scripts.Web_Service.ServerObjects.Requests;
    using UniRx;

    /// <summary>
    /// Keeps the player's friends ("maties") list from the server and makes the friend calls:
    /// friend requests (list, approve, decline), remove a friend, find a player by code, send a request, share link.
    /// The new-requests flag follows the player state of every server response.
    /// </summary>
    public class FriendsManager : IFriendsManager, IDisposable
    {
        #region Members

        /// <summary>
        /// Starts false and is set by HandleGenericResponse; ReactiveProperty notifies subscribers
        /// only when the value actually changes.
        /// </summary>
        private readonly ReactiveProperty<bool> _hasNewFriendRequests = new ReactiveProperty<bool>(false);
        private readonly List<SimplePlayer> _friends = new List<SimplePlayer>();
        /// <summary>
        /// Zero until the first full list arrives. It is sent with each request, and each
        /// successful full load replaces it with the response's timestamp.
        /// </summary>
        private long _lastTimeStamp;
        /// <summary>
        /// Set while a GetFriends call is pending, so overlapping LoadFriends calls make only one
        /// request. The callback clears it first, whatever the status.
        /// </summary>
        private bool _isLoadingFriends;

        #endregion

        #region Properties

        [Inject]
        public CKMClient CkmClient { get; set; }

        public IReadOnlyReactiveProperty<bool> HasNewFriendRequests
        {
            get { return _hasNewFriendRequests; }
        }

        public List<SimplePlayer> Friends
        {
            get { return _friends; }
        }

        public int FriendsCount
        {
            get { return _friends.Count; }
        }

        // The player's own code, which others type in to find them (the login answer's; none before the login)
        public string ShareCode
        {
            get { return LoginResponseContainer.LoginResponse == null ? null : LoginResponseContainer.LoginResponse.ShareCode; }
        }

        #endregion

        #region Init

        /// <summary>
        /// Runs after injection, once CkmClient is set; Dispose removes the subscription and copes
        /// with a client that was never injected.
        /// </summary>
        [PostConstruct]
        public void OnPostConstruct()
        {
            CkmClient.OnServerResponse += HandleGenericResponse;
        }

        public void Dispose()
        {
            if (CkmClient != null)
            {
                CkmClient.OnServerResponse -= HandleGenericResponse;
            }
        }

        #endregion

        #region Friends list

        public void LoadFriends()
        {
            if (_isLoadingFriends)
            {
                return;
            }

            _isLoadingFriends = true;
            CkmClient.GetFriends(_lastTimeStamp, response =>
            {
                _isLoadingFriends = false;

                // On failure the list and the timestamp stay as they were, so the next call asks
                // again from the same point.
                if (!response.IsValid || response.Status == GetFriendsResponse.StatusType.Error)
                {
                    Debugger.Log("FriendsManager: failed to load friends", Debugger.LogLevelType.Error);
                    return;
                }

                // Up2Date keeps the current list and timestamp unchanged.
                if (response.Status == GetFriendsResponse.StatusType.Up2Date)
                {
                    return;
                }

                // A full answer replaces the list rather than merging into it. A null friend list
                // empties it, but the new timestamp is still stored.
                _friends.Clear();
                if (response.Friends != null)
                {
                    _friends.AddRange(response.Friends);
                }
                _lastTimeStamp = response.LastTimeStamp;
                Debugger.Log("FriendsManager: " + _friends.Count + " friends loaded");
            });
        }

        public SimplePlayer GetFriendBySecretKey(string secretKey)
        {
            // Returns the first friend with that key, or null when none matches.
            return _friends.Find(friend => friend.SecretKey == secretKey);
        }

        // The confirm popup and the maties list both ask for the removal: the server is asked once
        public void RemoveFriend(string friendSecretKey)
        {
            // Example: with friends A and B, removing A drops it from the list and asks the server
            // once; a second removal of A finds nothing and makes no call.
            if (_friends.RemoveAll(friend => friend.SecretKey == friendSecretKey) == 0)
            {
                return;
            }

            CkmClient.RemoveFriend(friendSecretKey, response =>
            {
                if (!response.IsValid)
                {
                    Debugger.Log("FriendsManager: failed to remove friend " + friendSecretKey, Debugger.LogLevelType.Error);
                    return;
                }
                Debugger.Log("FriendsManager: friend " + friendSecretKey + " removed");
            });
        }

        #endregion

        #region Friend requests

        public void GetFriendRequests(Action<ICollection<FriendRequest>> callback)
        {
            CkmClient.GetFriendRequests(response =>
            {
                // The callback always gets a list, which is empty when the response is invalid or
                // carries no requests.
                var requests = new List<FriendRequest>();
                if (response.IsValid && response.FriendRequests != null)
                {
                    requests.AddRange(response.FriendRequests);
                }

                callback.SafeInvoke(requests);
            });
        }

        public void ApproveFriendRequest(SimplePlayer friend, Action<bool> callback)
        {
            CkmClient.ApproveFriend(friend.SecretKey, response =>
            {
                // Adds the friend to the list only on success and only when the key isn't already
                // there, so repeated approvals don't duplicate it. The callback gets the success
                // flag either way.
                if (response.IsValid && GetFriendBySecretKey(friend.SecretKey) == null)
                {
                    _friends.Add(friend);
                    Debugger.Log("FriendsManager: " + friend.Name + " is a matie now");
                }

                callback.SafeInvoke(response.IsValid);
            });
        }

        public void DeclineFriendRequest(string friendSecretKey, Action<bool> callback)
        {
            // Leaves the friends list unchanged and reports only the success flag.
            CkmClient.DeclineFriend(friendSecretKey, response => callback.SafeInvoke(response.IsValid));
        }

        public void SendFriendRequest(SimplePlayer player)
        {
            // Only logs the outcome: the caller gets no result and the friends list isn't touched.
            CkmClient.SendFriendInvite(player.SecretKey, response =>
            {
                if (!response.IsValid)
                {
                    Debugger.Log("FriendsManager: failed to send a friend request to " + player.SecretKey, Debugger.LogLevelType.Error);
                    return;
                }
                Debugger.Log("FriendsManager: friend request sent to " + player.Name);
            });
        }

        #endregion

        #region Codes and links

        public void GetPlayerByCode(string code, Action<SimplePlayer> callback)
        {
            CkmClient.GetPlayerByCode(code, response =>
            {
                Debugger.Log("FriendsManager: code " + code + (response.IsValid ? " is " + response.InvitedPlayer.Name : " found no one"));
                // On an invalid answer the callback gets null.
                callback.SafeInvoke(response.IsValid ? response.InvitedPlayer : null);
            });
        }

        public void GetShareLink(Action<string> callback)
        {
            // Asks for a friend-invite link; the callback gets the URL, or null when the answer is
            // invalid.
            CkmClient.GetPlayerShareLink(GetPlayerShareLinkRequest.ShareLinkType.FriendInvite,
                response => callback.SafeInvoke(response.IsValid ? response.ShareUrl : null));
        }

        #endregion

        #region Private

        private void HandleGenericResponse(BaseServerResponse response)
        {
            // Responses without player state leave the flag as it is, so only responses that carry
            // a state can raise or clear it.
            if (response.PlayerState == null)
            {
                return;
            }

            _hasNewFriendRequests.Value = response.PlayerState.HasNewFriendRequest;
        }

        #endregion
    }
}
