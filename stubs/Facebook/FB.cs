// Stand-in for the Facebook SDK's Facebook.Unity.FB: Init initialises and calls back; no one is logged in, so a login
// calls back cancelled, and a Graph API call, app request or feed share calls back with the error "not logged in".
// App events and purchases are dropped.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
    public static class FB
    {
        private const string NotLoggedIn = "not logged in";

        public static bool IsInitialized { get; private set; }

        /// <summary>
        /// Always false in this stub; the SDK reports whether a user is logged in.
        /// </summary>
        public static bool IsLoggedIn
        {
            get { return false; }
        }

        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null,
            string authResponse = null)
        {
            Init(FacebookSettings.AppId, onInitComplete, onHideUnity);
        }

        public static void Init(string appId, InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null)
        {
            IsInitialized = true;
            if (onInitComplete != null)
            {
                onInitComplete();
            }
        }

        public static void ActivateApp()
        {
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null,
            FacebookDelegate<ILoginResult> callback = null)
        {
            // A cancelled result comes back at once; the SDK shows its login dialog instead.
            Answer(callback, new StandInResult(true, null));
        }

        public static void LogOut()
        {
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null,
            IDictionary<string, string> formData = null)
        {
            // No Graph request is sent; each call gets the not-logged-in error.
            Answer(callback, new StandInResult(false, NotLoggedIn));
        }

        public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null,
            IEnumerable<string> excludeIds = null, int? maxRecipients = null, string data = "", string title = "",
            FacebookDelegate<IAppRequestResult> callback = null)
        {
            Answer(callback, new StandInResult(false, NotLoggedIn));
        }

        public static void FeedShare(string toId = "", Uri link = null, string linkName = "", string linkCaption = "",
            string linkDescription = "", Uri picture = null, string mediaSource = "",
            FacebookDelegate<IShareResult> callback = null)
        {
            Answer(callback, new StandInResult(false, NotLoggedIn));
        }

        public static void LogAppEvent(string logEvent, float? valueToSum = null,
            Dictionary<string, object> parameters = null)
        {
        }

        public static void LogPurchase(float logPurchase, string currency = null,
            Dictionary<string, object> parameters = null)
        {
        }

        private static void Answer<T>(FacebookDelegate<T> callback, T result) where T : IResult
        {
            if (callback != null)
            {
                callback(result);
            }
        }
    }
}
