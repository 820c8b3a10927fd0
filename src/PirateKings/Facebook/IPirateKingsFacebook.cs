/*
 * Wraps the Facebook SDK for the game. It covers initializing with an app id, login and logout,
 * friend lookups, invites, wall and Open Graph posts, event and purchase reporting, web payments,
 * and loading profile pictures into a friends texture atlas. Most operations return void and
 * report their results through their Action parameters instead. Friends come in two sets, playing
 * and invitable, and each set is exposed as an id array, a read-only collection and an int count.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using JellyTools.Facebook.DataTypes.Json;
using JellyTools.Facebook.DataTypes.SdkCallResults;
using JellyTools.Textures;
using JellyTools.Textures.Composites;
using UnityEngine;

namespace PirateKings.Facebook
{
    public interface IPirateKingsFacebook
    {
        void SetFacebookDefaultProfileTexture(Texture2D texture);

        void Initialize(string applicationId, Action successCallback,
            Action<FacebookSdkCallFailReason> failedCallback);

        void Login(Action<bool, string, FacebookSdkCallFailReason> onLoginCompleteCallback,
            bool isFriendsPermissionsRequired);

        void Logout(Action<bool> callback);

        bool HasPlayingFriendWithId(string scopedId);

        void SendInviteToFriends(string[] friendIds,
            Action<bool, string, string[], string> callback);

        bool IsFriend(string scopedId);
        void ReportFacebookEvent(string eventName, float? value = null, Dictionary<string, object> parameters = null);
        void ReportFacebookPurchase(float value, string currency, Dictionary<string, object> parameters = null);

        /// <summary>
        /// Only friendId, link, linkName, caption, description and picture are required; actionName
        /// and actionUrl default to empty strings and callback defaults to null, so callers can
        /// leave them out.
        /// </summary>
        void PostOnWall(string friendId, string link, string linkName,
            string linkCaption, string linkDescription, string picture,
            string actionName = "",
            string actionUrl = "", Action<bool, string, string> callback = null);

        void PostToOpenGraph(string actionType, Dictionary<string, string> parameters,
            Action<bool, string, string> callback = null);

        /// <summary>
        /// Results come back through two separate callbacks: one receives a
        /// FacebookSdkPayApiCallResult, and the other receives a fail reason together with a
        /// string.
        /// </summary>
        void BuyWebProduct(string productId, string requestId,
            Action<FacebookSdkPayApiCallResult> resultCallback,
            Action<FacebookSdkCallFailReason, string> failCallback);

        void AskForFriendsPermission(Action<bool, FacebookSdkCallFailReason> callback);

        Rect GetPictureRect(string scopedId);

        /// <summary>
        /// Returns nothing, so completion is signalled only through the callback.
        /// </summary>
        void BuildUserAndFriendsAvatarsAtlas(Action callback);
        void LoadProfilePictureForScopedId(string scopedId, Action<TextureLoadData> resultCallback);
        FacebookFriend GetPlayingFriendById(string playerId);
        /// <summary>
        /// Pairs with the FriendsScores property, which exposes the same SimplePlayer array type.
        /// </summary>
        void SetFriendsScores(SimplePlayer[] friendsScore);

        bool IsFriendsPermissionGranted { get; }
        JBTextureAtlas FriendsAtlas { get; }
        Texture2D DefaultFacebookProfile { get; }
        bool IsLoggedIn { get; }
        bool IsInitialized { get; }
        string UserId { get; }
        string ScopedUserId { get; }
        string UserFullName { get; }
        string Email { get; }

        string[] PlayingFriendsIds { get; }

        string[] InvitableFriendIds { get; }

        string BusinesToken { get; }

        string AccessTokenString { get; }
        string FirstName { get; }
        string LastName { get; }
        string ThirdPartyId { get; }

        int InvitableFriendsAmount { get; }
        int PlayingFriendsAmount { get; }
        string Gender { get; }
        string Birthday { get; }
        string Location { get; }
        /// <summary>
        /// Ages are strings, like the other profile fields, so a caller has to parse them before
        /// comparing them as numbers.
        /// </summary>
        string MinAge { get; }
        string MaxAge { get; }
        ReadOnlyCollection<FacebookFriend> PlayingFriends { get; }
        ReadOnlyCollection<FacebookFriend> InvitableFriends { get; }
        int InvitableFriendsCount { get; }
        SimplePlayer[] FriendsScores { get; }
        bool IsCached { get; }
    }
}
