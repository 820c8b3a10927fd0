using System;
using JellyTools.Facebook.DataTypes.SdkCallResults;
using JellyTools.SaveManger;

namespace PirateKings.Facebook
{
    /// <summary>
    /// Stands in for the Facebook façade when Facebook answers with a known bogus error (prelogin
    /// FacebookErrorsOverride): the identity and friends come from the cache of the last successful login, so the
    /// player keeps playing as their Facebook user. Calls that need Facebook itself still go to the SDK.
    /// </summary>
    public class CachedPirateKingsFacebook : PirateKingsFacebook
    {
        public override bool IsCached { get { return true; } }

        public override bool IsLoggedIn { get { return User != null; } }

        /// <summary>
        /// Loads the cached user; false when no login was ever cached.
        /// </summary>
        public bool InitializeCachedData()
        {
            User = JellySaveManager.Load<FacebookUserData>(USER_CACHE_KEY, null);
            bool isCached = User != null && !string.IsNullOrEmpty(User.Id);
            Debugger.Log("CachedPirateKingsFacebook | cached data found: " + isCached);
            return isCached;
        }

        public override void Login(Action<bool, string, FacebookSdkCallFailReason> onLoginCompleteCallback, bool isFriendsPermissionsRequired)
        {
            if (User == null)
            {
                onLoginCompleteCallback(false, "No cached Facebook login", FacebookSdkCallFailReason.NotLoggedIn);
                return;
            }
            onLoginCompleteCallback(true, null, FacebookSdkCallFailReason.None);
        }
    }
}
