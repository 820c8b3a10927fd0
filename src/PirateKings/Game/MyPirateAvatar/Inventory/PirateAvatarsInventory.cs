/*
 * Keeps a dictionary from avatar id to PirateAvatar. InitializeInventory fills it with the default
 * avatar and the configured local ids, and SetCurrentPlayerAvatar and AddAvatar add more later.
 * The indexer never returns null: a null or unlisted id yields the default avatar, which GetOrAdd
 * creates on demand. Every entry uses the local config's resources folder.
 */
using System.Collections.Generic;
using JellyTools;
using PirateKings.Game.MyPirateAvatar.Config;

namespace PirateKings.Game.MyPirateAvatar.Inventory
{
    /// <summary>
    /// The pirate avatars the game knows: the ones shipped with the game and the ones the server lists; the
    /// player's current avatar. Unknown ids read as the default avatar.
    /// </summary>
    public class PirateAvatarsInventory : IPirateAvatarsInventory
    {
        private readonly Dictionary<string, PirateAvatar> _avatars = new Dictionary<string, PirateAvatar>();
        private PirateAvatarRemoteAssetBundleProviderConfig _remoteConfig;
        /// <summary>
        /// Starts as a new config so DefaultPirateAvatarId and ResourcesFolder have values before
        /// InitializeInventory, and a null localConfig passed there keeps this one.
        /// </summary>
        private PirateAvatarLocalAssetBundleProviderConfig _localConfig = new PirateAvatarLocalAssetBundleProviderConfig();
        private string _currentAvatarId;

        public PirateAvatar this[string avatarId]
        {
            get
            {
                PirateAvatar avatar;
                // Example: with only the default and "a" listed, this["a"] returns a, while
                // this["b"] and this[null] both return the default, and "b" is not added.
                if (avatarId != null && _avatars.TryGetValue(avatarId, out avatar))
                {
                    return avatar;
                }

                return GetOrAdd(DefaultPirateAvatarId);
            }
        }

        public PirateAvatar CurrentPlayerAvatar
        {
            // Before SetCurrentPlayerAvatar is called, or after it is given null, this returns the
            // default avatar.
            get { return this[_currentAvatarId]; }
        }

        public string DefaultPirateAvatarId
        {
            get { return _localConfig.DefaultPirateAvatarId; }
        }

        public bool IsInventoryLoaded { get; private set; }

        // The avatars the player owns (from the server's avatar list)
        public int OwnedAvatarCount { get; private set; }

        public void InitializeInventory(PirateAvatarRemoteAssetBundleProviderConfig remoteConfig, PirateAvatarLocalAssetBundleProviderConfig localConfig)
        {
            _remoteConfig = remoteConfig;
            if (localConfig != null)
            {
                _localConfig = localConfig;
            }

            // The default is added first; duplicate ids in LocalAvatarIds are harmless because
            // GetOrAdd keeps the first entry.
            GetOrAdd(DefaultPirateAvatarId);
            if (_localConfig.LocalAvatarIds != null)
            {
                foreach (string avatarId in _localConfig.LocalAvatarIds)
                {
                    GetOrAdd(avatarId);
                }
            }

            IsInventoryLoaded = true;
            Debugger.Log("PirateAvatarsInventory initialized with " + _avatars.Count + " avatars");
        }

        public bool IsAvatarExists(string avatarId)
        {
            return !string.IsNullOrEmpty(avatarId) && _avatars.ContainsKey(avatarId);
        }

        public void SetCurrentPlayerAvatar(string avatarId)
        {
            if (!string.IsNullOrEmpty(avatarId))
            {
                GetOrAdd(avatarId);
            }

            // The id is stored even when null or empty, so in that case the current avatar reads
            // as the default one.
            _currentAvatarId = avatarId;
        }

        public void AddAvatar(string avatarId)
        {
            if (!string.IsNullOrEmpty(avatarId))
            {
                GetOrAdd(avatarId);
            }
        }

        public void SetOwnedAvatarCount(int ownedAvatarCount)
        {
            OwnedAvatarCount = ownedAvatarCount;
        }

        // The icons load from the game's resources at once: no request is ever left unfinished
        public void CancelUnfinishedAssetRequests()
        {
        }

        private PirateAvatar GetOrAdd(string avatarId)
        {
            PirateAvatar avatar;
            // The id must not be null, because Dictionary.TryGetValue throws ArgumentNullException
            // on a null key; the indexer, SetCurrentPlayerAvatar and AddAvatar check for null
            // before calling.
            if (!_avatars.TryGetValue(avatarId, out avatar))
            {
                avatar = new PirateAvatar(avatarId, _localConfig.ResourcesFolder);
                _avatars[avatarId] = avatar;
            }

            return avatar;
        }
    }
}
