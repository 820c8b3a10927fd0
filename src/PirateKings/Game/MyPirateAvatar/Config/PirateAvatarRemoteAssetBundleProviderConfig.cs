using System;

namespace PirateKings.Game.MyPirateAvatar.Config
{
    /// <summary>
    /// Where the pirate avatars' asset bundles are downloaded from (set on the preloader), and how long a download
    /// may take.
    /// </summary>
    [Serializable]
    public class PirateAvatarRemoteAssetBundleProviderConfig
    {
        public string BundlesBaseUrl;
        public int RequestTimeoutSeconds = 10;
        public int MaxRetryCount = 2;
    }
}
