/*
 * Wraps the Facebook SDK's static FB calls behind one object whose state is the User record, which
 * stays null until a login has fully loaded. Login requests read permissions and checks the
 * friends permission, LoadUserData reads the profile, and LoadFriends fetches playing friends and
 * then invitable friends; only after both does User get set and saved under USER_CACHE_KEY. Friend
 * and profile properties read through User and give null or empty results while it is null.
 * Pictures go through a Graph URL query, a coroutine download and the _pictures cache, and
 * BuildUserAndFriendsAvatarsAtlas packs them into FriendsAtlas.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Facebook.Unity;
using JellyTools;
using JellyTools.Extensions;
using JellyTools.Facebook.DataTypes.Json;
using JellyTools.Facebook.DataTypes.SdkCallResults;
using JellyTools.SaveManger;
using JellyTools.Textures;
using JellyTools.Textures.Composites;
using JellyTools.Utils;
using UnityEngine;
using UnityEngine.Networking;

namespace PirateKings.Facebook
{
    /// <summary>
    /// The game's Facebook façade over the Facebook SDK: initialise, log in (reading the user's profile, playing and
    /// invitable friends), log out, invites, wall and Open Graph posts, app events, profile pictures and the friends'
    /// picture atlas. A successful login is cached, so CachedPirateKingsFacebook can stand in when Facebook fails.
    /// </summary>
    public class PirateKingsFacebook : IPirateKingsFacebook
    {
        #region Data types

        /// <summary>
        /// What a login read from Facebook; saved as the cache of the last login.
        /// </summary>
        public class FacebookUserData
        {
            /// <summary>
            /// Graph user id, or the access token's user id when the profile answer lacks "id"; it
            /// is also the key used for pictures and the atlas.
            /// </summary>
            public string Id;
            public string Name;
            public string FirstName;
            public string LastName;
            public string Email;
            public string Gender;
            public string Birthday;
            /// <summary>
            /// Holds only the name of the "location" object, not the object itself.
            /// </summary>
            public string Location;
            /// <summary>
            /// MinAge and MaxAge come from age_range's min and max, turned to text by GetString, so
            /// 21 is stored as "21"; a missing bound stays null.
            /// </summary>
            public string MinAge;
            public string MaxAge;
            public string ThirdPartyId;
            public string BusinessToken;
            /// <summary>
            /// Token string of the access token the login returned, saved along with the rest of
            /// the cache.
            /// </summary>
            public string AccessToken;
            /// <summary>
            /// Whether the friends permission was granted at login; AskForFriendsPermission can
            /// change it later without rewriting the saved cache.
            /// </summary>
            public bool IsFriendsPermissionGranted;
            /// <summary>
            /// Initialised empty, so a failed friends query leaves an empty list rather than null;
            /// LoadFriends fills these lists in place before User is set.
            /// </summary>
            public List<FacebookFriend> PlayingFriends = new List<FacebookFriend>();
            public List<FacebookFriend> InvitableFriends = new List<FacebookFriend>();
        }

        #endregion

        #region Constants

        /// <summary>
        /// Save key of the cached FacebookUserData: written after a full login, deleted on Logout,
        /// and read by CachedPirateKingsFacebook.
        /// </summary>
        protected const string USER_CACHE_KEY = "PirateKingsFacebook_UserCache";
        private const string FRIENDS_PERMISSION = "user_friends";
        /// <summary>
        /// Graph path for the profile; LoadUserData reads each listed field by its key, and
        /// age_range and location arrive as nested objects.
        /// </summary>
        private const string USER_FIELDS = "me?fields=id,name,first_name,last_name,email,gender,birthday,location,age_range,third_party_id,token_for_business";
        private const string PLAYING_FRIENDS_QUERY = "me/friends?fields=id,name,first_name,last_name";
        private const string INVITABLE_FRIENDS_QUERY = "me/invitable_friends?fields=id,name,first_name,last_name,picture";
        /// <summary>
        /// Formatted with the id and PICTURE_SIZE: for "123" it gives
        /// "123/picture?type=square&amp;redirect=false&amp;width=64&amp;height=64", and the answer
        /// is read for data.url rather than image bytes.
        /// </summary>
        private const string PICTURE_QUERY = "{0}/picture?type=square&redirect=false&width={1}&height={1}";
        private const string INVITE_MESSAGE = "Come and play Pirate Kings with me!";
        private const int PICTURE_SIZE = 64;

        /// <summary>
        /// The friends permission is always requested at login; isFriendsPermissionsRequired only
        /// decides whether its absence fails the login.
        /// </summary>
        private static readonly string[] READ_PERMISSIONS = { "public_profile", "email", FRIENDS_PERMISSION };

        #endregion

        /// <summary>
        /// Downloaded pictures by scoped id; only successful downloads are stored, so a failed
        /// picture is fetched again on the next request. Cleared on Logout.
        /// </summary>
        private readonly Dictionary<string, Texture2D> _pictures = new Dictionary<string, Texture2D>();

        /// <summary>
        /// Null while logged out; set only at the end of a full login load, or from the save by the
        /// cached subclass.
        /// </summary>
        protected FacebookUserData User { get; set; }

        #region Properties

        /// <summary>
        /// False while logged out; otherwise the flag stored at login or updated by
        /// AskForFriendsPermission.
        /// </summary>
        public bool IsFriendsPermissionGranted { get { return User != null && User.IsFriendsPermissionGranted; } }
        public JBTextureAtlas FriendsAtlas { get; private set; }
        public Texture2D DefaultFacebookProfile { get; private set; }
        /// <summary>
        /// True only when a user record is loaded and the SDK also reports a session; the cached
        /// subclass drops the SDK check.
        /// </summary>
        public virtual bool IsLoggedIn { get { return User != null && FB.IsLoggedIn; } }
        public virtual bool IsInitialized { get { return FB.IsInitialized; } }
        public string UserId { get { return User == null ? null : User.Id; } }
        public string ScopedUserId { get { return User == null ? null : User.Id; } }
        public string UserFullName { get { return User == null ? null : User.Name; } }
        public string Email { get { return User == null ? null : User.Email; } }
        /// <summary>
        /// Empty arrays while no user is loaded, because the backing lists fall back to new empty
        /// lists.
        /// </summary>
        public string[] PlayingFriendsIds { get { return GetIds(PlayingFriendsList); } }
        public string[] InvitableFriendIds { get { return GetIds(InvitableFriendsList); } }
        public string BusinesToken { get { return User == null ? null : User.BusinessToken; } }
        public string AccessTokenString { get { return User == null ? null : User.AccessToken; } }
        public string FirstName { get { return User == null ? null : User.FirstName; } }
        public string LastName { get { return User == null ? null : User.LastName; } }
        public string ThirdPartyId { get { return User == null ? null : User.ThirdPartyId; } }
        public int InvitableFriendsAmount { get { return InvitableFriendsList.Count; } }
        public int PlayingFriendsAmount { get { return PlayingFriendsList.Count; } }
        public string Gender { get { return User == null ? null : User.Gender; } }
        public string Birthday { get { return User == null ? null : User.Birthday; } }
        public string Location { get { return User == null ? null : User.Location; } }
        public string MinAge { get { return User == null ? null : User.MinAge; } }
        public string MaxAge { get { return User == null ? null : User.MaxAge; } }
        /// <summary>
        /// Read-only views over the user's live lists, so they show later changes to those lists.
        /// </summary>
        public ReadOnlyCollection<FacebookFriend> PlayingFriends { get { return PlayingFriendsList.AsReadOnly(); } }
        public ReadOnlyCollection<FacebookFriend> InvitableFriends { get { return InvitableFriendsList.AsReadOnly(); } }
        public int InvitableFriendsCount { get { return InvitableFriendsList.Count; } }
        /// <summary>
        /// Holds whatever SetFriendsScores last stored; null until then.
        /// </summary>
        public SimplePlayer[] FriendsScores { get; private set; }
        public virtual bool IsCached { get { return false; } }

        /// <summary>
        /// Returns a fresh empty list when User is null, so anything added to it at that point is
        /// lost.
        /// </summary>
        private List<FacebookFriend> PlayingFriendsList
        {
            get { return User == null ? new List<FacebookFriend>() : User.PlayingFriends; }
        }

        private List<FacebookFriend> InvitableFriendsList
        {
            get { return User == null ? new List<FacebookFriend>() : User.InvitableFriends; }
        }

        #endregion

        #region Init, login, logout

        /// <summary>
        /// Set this before building the atlas: BuildUserAndFriendsAvatarsAtlas uses it for every
        /// picture that fails to load.
        /// </summary>
        public void SetFacebookDefaultProfileTexture(Texture2D texture)
        {
            DefaultFacebookProfile = texture;
        }

        /// <summary>
        /// Reports success only if the SDK says it is initialised when FB.Init calls back;
        /// ActivateApp runs before the success callback.
        /// </summary>
        public virtual void Initialize(string applicationId, Action successCallback, Action<FacebookSdkCallFailReason> failedCallback)
        {
            Debugger.Log("PirateKingsFacebook | Initialize " + applicationId);
            FB.Init(applicationId, () =>
            {
                if (FB.IsInitialized)
                {
                    FB.ActivateApp();
                    successCallback.SafeInvoke();
                }
                else
                {
                    failedCallback.SafeInvoke(FacebookSdkCallFailReason.SdkIsNotInitialized);
                }
            });
        }

        /// <summary>
        /// Checks the result in order: cancelled, then error or missing token, then the friends
        /// permission when it is required; only then does LoadUserData fetch the profile and
        /// friends. The callback runs once, from whichever step ends the flow. Example: a player
        /// who declines user_friends while isFriendsPermissionsRequired is false still logs in,
        /// with IsFriendsPermissionGranted false.
        /// </summary>
        public virtual void Login(Action<bool, string, FacebookSdkCallFailReason> onLoginCompleteCallback, bool isFriendsPermissionsRequired)
        {
            if (!FB.IsInitialized)
            {
                onLoginCompleteCallback.SafeInvoke(false, "Facebook SDK is not initialized", FacebookSdkCallFailReason.SdkIsNotInitialized);
                return;
            }

            FB.LogInWithReadPermissions(READ_PERMISSIONS, result =>
            {
                if (result.Cancelled)
                {
                    onLoginCompleteCallback.SafeInvoke(false, "Facebook login cancelled", FacebookSdkCallFailReason.Cancelled);
                    return;
                }
                if (!string.IsNullOrEmpty(result.Error) || result.AccessToken == null)
                {
                    // With no error text but no token, the message reported is "No access token".
                    onLoginCompleteCallback.SafeInvoke(false, result.Error ?? "No access token", FacebookSdkCallFailReason.ApiError);
                    return;
                }

                bool isFriendsPermissionGranted = HasPermission(result.AccessToken, FRIENDS_PERMISSION);
                if (isFriendsPermissionsRequired && !isFriendsPermissionGranted)
                {
                    onLoginCompleteCallback.SafeInvoke(false, "Friends permission not granted", FacebookSdkCallFailReason.CriticalPermissionNotGranted);
                    return;
                }

                LoadUserData(result.AccessToken, isFriendsPermissionGranted, onLoginCompleteCallback);
            });
        }

        /// <summary>
        /// Clears the user, atlas and picture cache and deletes the saved login, so
        /// CachedPirateKingsFacebook finds nothing afterwards. Reports true every time; the SDK
        /// logout runs only if the SDK was initialised.
        /// </summary>
        public virtual void Logout(Action<bool> callback)
        {
            if (FB.IsInitialized)
            {
                FB.LogOut();
            }
            User = null;
            FriendsAtlas = null;
            _pictures.Clear();
            JellySaveManager.DeleteKey(USER_CACHE_KEY, true);
            callback.SafeInvoke(true);
        }

        /// <summary>
        /// Asks for user_friends alone; when a user is loaded, the in-memory flag follows the
        /// answer, but the saved cache is not rewritten.
        /// </summary>
        public void AskForFriendsPermission(Action<bool, FacebookSdkCallFailReason> callback)
        {
            if (!FB.IsInitialized)
            {
                callback.SafeInvoke(false, FacebookSdkCallFailReason.SdkIsNotInitialized);
                return;
            }

            FB.LogInWithReadPermissions(new[] { FRIENDS_PERMISSION }, result =>
            {
                if (result.Cancelled)
                {
                    callback.SafeInvoke(false, FacebookSdkCallFailReason.Cancelled);
                    return;
                }
                if (!string.IsNullOrEmpty(result.Error) || result.AccessToken == null)
                {
                    callback.SafeInvoke(false, FacebookSdkCallFailReason.ApiError);
                    return;
                }

                bool isGranted = HasPermission(result.AccessToken, FRIENDS_PERMISSION);
                if (User != null)
                {
                    User.IsFriendsPermissionGranted = isGranted;
                }
                callback.SafeInvoke(isGranted, isGranted ? FacebookSdkCallFailReason.None : FacebookSdkCallFailReason.CriticalPermissionNotGranted);
            });
        }

        /// <summary>
        /// Builds a FacebookUserData from the profile answer, then loads playing and invitable
        /// friends one after the other; a profile error ends the login with ApiError and nothing is
        /// stored.
        /// </summary>
        private void LoadUserData(AccessToken accessToken, bool isFriendsPermissionGranted, Action<bool, string, FacebookSdkCallFailReason> callback)
        {
            FB.API(USER_FIELDS, HttpMethod.GET, userResult =>
            {
                if (!string.IsNullOrEmpty(userResult.Error))
                {
                    callback.SafeInvoke(false, userResult.Error, FacebookSdkCallFailReason.ApiError);
                    return;
                }

                var me = userResult.ResultDictionary;
                // Any missing field becomes null through GetString; nested lookups such as
                // location.name stay null when the outer object is missing.
                var user = new FacebookUserData
                {
                    Id = GetString(me, "id") ?? accessToken.UserId,
                    Name = GetString(me, "name"),
                    FirstName = GetString(me, "first_name"),
                    LastName = GetString(me, "last_name"),
                    Email = GetString(me, "email"),
                    Gender = GetString(me, "gender"),
                    Birthday = GetString(me, "birthday"),
                    Location = GetString(GetDictionary(me, "location"), "name"),
                    MinAge = GetString(GetDictionary(me, "age_range"), "min"),
                    MaxAge = GetString(GetDictionary(me, "age_range"), "max"),
                    ThirdPartyId = GetString(me, "third_party_id"),
                    BusinessToken = GetString(me, "token_for_business"),
                    AccessToken = accessToken.TokenString,
                    IsFriendsPermissionGranted = isFriendsPermissionGranted
                };

                // Nested so invitable friends load after playing friends; User is assigned and
                // saved only in the innermost callback, so IsLoggedIn stays false until both
                // queries have answered.
                LoadFriends(PLAYING_FRIENDS_QUERY, user.PlayingFriends, () =>
                    LoadFriends(INVITABLE_FRIENDS_QUERY, user.InvitableFriends, () =>
                    {
                        User = user;
                        JellySaveManager.SaveObject(USER_CACHE_KEY, user, true);
                        Debugger.Log("PirateKingsFacebook | logged in as " + user.Id);
                        callback.SafeInvoke(true, null, FacebookSdkCallFailReason.None);
                    }));
            });
        }

        /// <summary>
        /// Appends each dictionary entry of the answer's "data" list to friends and then calls back
        /// no matter what. An error, a missing list or items that are not dictionaries just add
        /// nothing, so friend failures never fail the login.
        /// </summary>
        private void LoadFriends(string query, List<FacebookFriend> friends, Action callback)
        {
            FB.API(query, HttpMethod.GET, result =>
            {
                object data;
                if (string.IsNullOrEmpty(result.Error) && result.ResultDictionary != null && result.ResultDictionary.TryGetValue("data", out data))
                {
                    var list = data as IList;
                    if (list != null)
                    {
                        foreach (var item in list)
                        {
                            var friend = item as IDictionary<string, object>;
                            if (friend == null)
                            {
                                continue;
                            }
                            // picture_url reads picture.data.url; the playing friends query does
                            // not ask for picture, so theirs is null.
                            friends.Add(new FacebookFriend
                            {
                                id = GetString(friend, "id"),
                                name = GetString(friend, "name"),
                                first_name = GetString(friend, "first_name"),
                                last_name = GetString(friend, "last_name"),
                                picture_url = GetString(GetDictionary(GetDictionary(friend, "picture"), "data"), "url")
                            });
                        }
                    }
                }
                // Runs on errors too, which keeps the chain in LoadUserData going.
                callback();
            });
        }

        #endregion

        #region Friends

        public bool HasPlayingFriendWithId(string scopedId)
        {
            return GetPlayingFriendById(scopedId) != null;
        }

        /// <summary>
        /// Matches by id among playing friends first, then invitable friends; false for any id
        /// while logged out.
        /// </summary>
        public bool IsFriend(string scopedId)
        {
            return HasPlayingFriendWithId(scopedId) || InvitableFriendsList.Exists(friend => friend.id == scopedId);
        }

        public FacebookFriend GetPlayingFriendById(string playerId)
        {
            return PlayingFriendsList.Find(friend => friend.id == playerId);
        }

        public void SetFriendsScores(SimplePlayer[] friendsScore)
        {
            FriendsScores = friendsScore;
        }

        /// <summary>
        /// The callback gets success, the request id, the recipients (empty when Facebook returns
        /// none) and "Cancelled" or the error text. When not logged in it fails at once without
        /// calling Facebook.
        /// </summary>
        public void SendInviteToFriends(string[] friendIds, Action<bool, string, string[], string> callback)
        {
            if (!IsLoggedIn)
            {
                if (callback != null)
                {
                    callback(false, null, new string[0], "Not logged in to Facebook");
                }
                return;
            }

            FB.AppRequest(INVITE_MESSAGE, friendIds, null, null, null, string.Empty, string.Empty, result =>
            {
                bool success = string.IsNullOrEmpty(result.Error) && !result.Cancelled;
                var to = result.To == null ? new List<string>() : new List<string>(result.To);
                if (callback != null)
                {
                    callback(success, result.RequestID, to.ToArray(), result.Cancelled ? "Cancelled" : result.Error);
                }
            });
        }

        #endregion

        #region Posts and events

        /// <summary>
        /// App events and purchases are skipped without notice until the SDK is initialised.
        /// </summary>
        public void ReportFacebookEvent(string eventName, float? value = null, Dictionary<string, object> parameters = null)
        {
            if (FB.IsInitialized)
            {
                FB.LogAppEvent(eventName, value, parameters);
            }
        }

        public void ReportFacebookPurchase(float value, string currency, Dictionary<string, object> parameters = null)
        {
            if (FB.IsInitialized)
            {
                FB.LogPurchase(value, currency, parameters);
            }
        }

        /// <summary>
        /// Link and picture go through ToUri, so relative or malformed addresses are passed as
        /// null; the callback gets the post id and either "Cancelled" or the error.
        /// </summary>
        public void PostOnWall(string friendId, string link, string linkName, string linkCaption, string linkDescription,
            string picture, string actionName = "", string actionUrl = "", Action<bool, string, string> callback = null)
        {
            if (!FB.IsInitialized)
            {
                callback.SafeInvoke(false, null, "Facebook SDK is not initialized");
                return;
            }

            FB.FeedShare(friendId, ToUri(link), linkName, linkCaption, linkDescription, ToUri(picture), string.Empty, result =>
            {
                bool success = string.IsNullOrEmpty(result.Error) && !result.Cancelled;
                callback.SafeInvoke(success, result.PostId, result.Cancelled ? "Cancelled" : result.Error);
            });
        }

        public void PostToOpenGraph(string actionType, Dictionary<string, string> parameters, Action<bool, string, string> callback = null)
        {
            if (!IsLoggedIn)
            {
                callback.SafeInvoke(false, null, "Not logged in to Facebook");
                return;
            }

            // Open Graph path built from the configured namespace: namespace "pk" and action
            // "attack" give "me/pk:attack"; parameters go with the request as form data.
            string query = "me/" + JellyServiceLocator.GameConfig.OpenGraphNamespace + ":" + actionType;
            FB.API(query, HttpMethod.POST, result =>
            {
                bool success = string.IsNullOrEmpty(result.Error);
                callback.SafeInvoke(success, GetString(result.ResultDictionary, "id"), result.Error);
            }, parameters);
        }

        public void BuyWebProduct(string productId, string requestId, Action<FacebookSdkPayApiCallResult> resultCallback,
            Action<FacebookSdkCallFailReason, string> failCallback)
        {
            // Facebook payments run only inside the Facebook canvas (the web build).
            failCallback.SafeInvoke(FacebookSdkCallFailReason.NotSupported, "Facebook web payments are not available on " + Application.platform);
        }

        #endregion

        #region Pictures

        /// <summary>
        /// Zero-size rect until an atlas exists; otherwise whatever the atlas returns for that id.
        /// </summary>
        public Rect GetPictureRect(string scopedId)
        {
            return FriendsAtlas == null ? new Rect(0f, 0f, 0f, 0f) : FriendsAtlas.GetRect(scopedId);
        }

        /// <summary>
        /// Loads the user's picture and each playing friend's picture, counting remaining down as
        /// each load reports back; the atlas is built and the callback runs once, when the count
        /// reaches zero. Example: the user plus two friends starts at 3, and the third result
        /// builds the atlas. With no ids the atlas is built empty at once.
        /// </summary>
        public void BuildUserAndFriendsAvatarsAtlas(Action callback)
        {
            var ids = new List<string>();
            if (UserId != null)
            {
                ids.Add(UserId);
            }
            ids.AddRange(PlayingFriendsIds);

            var textures = new Dictionary<string, Texture2D>();
            int remaining = ids.Count;
            if (remaining == 0)
            {
                FriendsAtlas = new JBTextureAtlas(textures, PICTURE_SIZE);
                callback.SafeInvoke();
                return;
            }

            foreach (string id in ids)
            {
                LoadProfilePictureForScopedId(id, data =>
                {
                    // A failed load falls back to the default profile texture under the same id,
                    // so every requested id gets an entry.
                    textures[data.Id] = data.IsSuccess ? data.Texture : DefaultFacebookProfile;
                    remaining--;
                    if (remaining == 0)
                    {
                        FriendsAtlas = new JBTextureAtlas(textures, PICTURE_SIZE);
                        callback.SafeInvoke();
                    }
                });
            }
        }

        /// <summary>
        /// Cached pictures are returned at once, even without the SDK; otherwise a Graph query gets
        /// the picture URL and a coroutine on the helper object downloads it. Every path calls
        /// resultCallback exactly once.
        /// </summary>
        public void LoadProfilePictureForScopedId(string scopedId, Action<TextureLoadData> resultCallback)
        {
            Texture2D picture;
            if (_pictures.TryGetValue(scopedId, out picture))
            {
                resultCallback.SafeInvoke(new TextureLoadData(scopedId, picture, null));
                return;
            }
            if (!FB.IsInitialized)
            {
                resultCallback.SafeInvoke(new TextureLoadData(scopedId, null, "Facebook SDK is not initialized"));
                return;
            }

            // A missing data.url in the answer counts as a failure just like an API error.
            FB.API(string.Format(PICTURE_QUERY, scopedId, PICTURE_SIZE), HttpMethod.GET, result =>
            {
                string url = GetString(GetDictionary(result.ResultDictionary, "data"), "url");
                if (!string.IsNullOrEmpty(result.Error) || string.IsNullOrEmpty(url))
                {
                    resultCallback.SafeInvoke(new TextureLoadData(scopedId, null, result.Error ?? "No picture"));
                    return;
                }
                JBMonoHelper.HelperGameObject.StartCoroutine(DownloadPicture(scopedId, url, resultCallback));
            });
        }

        /// <summary>
        /// Stores the texture in _pictures only on success and then reports it; a network error is
        /// passed through as the load error.
        /// </summary>
        private IEnumerator DownloadPicture(string scopedId, string url, Action<TextureLoadData> resultCallback)
        {
            UnityWebRequest request = UnityWebRequest.GetTexture(url);
            yield return request.SendWebRequest();

            if (!string.IsNullOrEmpty(request.error))
            {
                resultCallback.SafeInvoke(new TextureLoadData(scopedId, null, request.error));
                yield break;
            }

            Texture2D texture = DownloadHandlerTexture.GetContent(request);
            _pictures[scopedId] = texture;
            resultCallback.SafeInvoke(new TextureLoadData(scopedId, texture, null));
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Exact, case-sensitive match against the token's granted permissions; a token with no
        /// permission list counts as not granted.
        /// </summary>
        private static bool HasPermission(AccessToken accessToken, string permission)
        {
            if (accessToken.Permissions == null)
            {
                return false;
            }
            foreach (string granted in accessToken.Permissions)
            {
                if (granted == permission)
                {
                    return true;
                }
            }
            return false;
        }

        private static string[] GetIds(List<FacebookFriend> friends)
        {
            return friends.ConvertAll(friend => friend.id).ToArray();
        }

        /// <summary>
        /// Null for empty, relative or malformed addresses, since only absolute URIs are accepted.
        /// </summary>
        private static Uri ToUri(string address)
        {
            Uri uri;
            return Uri.TryCreate(address, UriKind.Absolute, out uri) ? uri : null;
        }

        /// <summary>
        /// Null when the dictionary is null, the key is missing or the value is not itself a
        /// dictionary, so lookups can be chained without checks.
        /// </summary>
        private static IDictionary<string, object> GetDictionary(IDictionary<string, object> dictionary, string key)
        {
            object value;
            return dictionary != null && dictionary.TryGetValue(key, out value) ? value as IDictionary<string, object> : null;
        }

        /// <summary>
        /// Same null handling as GetDictionary; values that are not strings are turned to text with
        /// ToString, and a key that is present but null gives null.
        /// </summary>
        private static string GetString(IDictionary<string, object> dictionary, string key)
        {
            object value;
            return dictionary != null && dictionary.TryGetValue(key, out value) && value != null ? value.ToString() : null;
        }

        #endregion
    }
}
