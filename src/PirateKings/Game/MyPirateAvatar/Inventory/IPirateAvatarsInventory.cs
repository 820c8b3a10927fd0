using PirateKings.Game.MyPirateAvatar.Config;

namespace PirateKings.Game.MyPirateAvatar.Inventory
{
    /// <summary>
    /// The pirate avatars the game knows (every player shows one): looked up by id, the player's own, and the
    /// default one for unknown ids.
    /// </summary>
    public interface IPirateAvatarsInventory
    {
        PirateAvatar this[string avatarId] { get; }
        PirateAvatar CurrentPlayerAvatar { get; }
        string DefaultPirateAvatarId { get; }
        bool IsInventoryLoaded { get; }
        int OwnedAvatarCount { get; }

        void InitializeInventory(PirateAvatarRemoteAssetBundleProviderConfig remoteConfig, PirateAvatarLocalAssetBundleProviderConfig localConfig);
        bool IsAvatarExists(string avatarId);
        void SetCurrentPlayerAvatar(string avatarId);
        void AddAvatar(string avatarId);
        void SetOwnedAvatarCount(int ownedAvatarCount);
        void CancelUnfinishedAssetRequests();
    }
}
