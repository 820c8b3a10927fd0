// Stand-in for the Facebook SDK's Facebook.Unity.AccessToken: no one is logged in, so there is no current token.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; private set; }

        public string TokenString { get; private set; }

        public string UserId { get; private set; }

        public DateTime ExpirationTime { get; private set; }

        public IEnumerable<string> Permissions { get; private set; }
    }
}
