// Stand-in for the Facebook SDK's Facebook.Unity.AccessToken: no one is logged in, so there is no current token.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
    public class AccessToken
    {

        public string TokenString { get; private set; }

        public string UserId { get; private set; }

        public IEnumerable<string> Permissions { get; private set; }
    }
}
