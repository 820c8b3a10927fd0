using System;

namespace PirateKings.Game.MyPirateAvatar.Config
{
    /// <summary>
    /// How often a download of the pirate avatars' asset bundles is tried again.
    /// </summary>
    [Serializable]
    public class PirateAvatarRemoteAssetBundleProviderConfig
    {
        public int MaxRetryCount = 2;
    }
}
