using System;

namespace PirateKings.Game.MyPirateAvatar.Config
{
    /// <summary>
    /// The pirate avatars shipped with the game (set on the preloader): the resources folder of their icons and
    /// the avatar shown when a player's avatar is unknown.
    /// </summary>
    [Serializable]
    public class PirateAvatarLocalAssetBundleProviderConfig
    {
        public string ResourcesFolder = "PirateAvatars/";
        public string DefaultPirateAvatarId = "1_common_pirate_avatar";
        public string[] LocalAvatarIds = new string[0];
    }
}
