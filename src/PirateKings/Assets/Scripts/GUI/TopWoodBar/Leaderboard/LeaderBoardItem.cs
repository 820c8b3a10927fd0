/*
 * Shows one leaderboard entry: the rank, the name, the score, a fill bar for rank progress, a
 * trophy for the top three, a profile picture and a pirate flag. The owning list sets Index first
 * and then calls Refresh with the player and a 0–1 fraction. Refresh records whether the entry is
 * the local player and then starts the picture and flag loads, which finish through callbacks.
 * Clicks are reported with the player and the index through the Clicked event.
 */
using JellyTools.Extensions;

namespace PirateKings.Assets.Scripts.GUI.TopWoodBar.Leaderboard
{
    using PirateKings.Facebook;
    using PirateKings.Game.MyPirateAvatar.DataTypes;
    using PirateKings.Game.MyPirateAvatar.Inventory;
    using PirateKings.Game.PirateKingsServer;
    using PirateKings.Utils;
    
    public class LeaderBoardItem : UnityEngine.MonoBehaviour
    {
        public event System.Action<SimplePlayer, int> Clicked;
        public UnityEngine.RectTransform RectTransform { get; private set; }

        private bool _isMainPlayer;
        [UnityEngine.SerializeField]
        private TMPro.TextMeshProUGUI _playerName;
        [UnityEngine.SerializeField]
        private TMPro.TextMeshProUGUI _score;
        [UnityEngine.SerializeField]
        private UnityEngine.UI.Image _bgImage;
        [UnityEngine.SerializeField]
        private UnityEngine.RectTransform _rankFill;
        [UnityEngine.SerializeField]
        private UnityEngine.Sprite[] _trophyTextures;
        [UnityEngine.SerializeField]
        private UnityEngine.UI.Image _trophy;
        [UnityEngine.SerializeField]
        private TMPro.TextMeshProUGUI _indexText;
        [UnityEngine.SerializeField]
        private UnityEngine.UI.RawImage _flagImg;
        [UnityEngine.SerializeField]
        private UnityEngine.UI.Image _profileImg;

        private int _index;
        private SimplePlayer _player;

        public int Index
        {
            get
            {
                return _index;
            }
            set
            {
                _index = value;
                // The index is zero-based but is shown one-based with digit grouping: index 1233
                // appears as "1,234" under an English culture.
                _indexText.text = (value + 1).ToString("N0");
            }
        }
        
        private void Awake()
        {
            RectTransform = GetComponent<UnityEngine.RectTransform>();
        }

        public void Refresh(SimplePlayer player, float rankPercentage)
        {
            _player = player;
            // This must run before SetProfileImage, which uses the flag to choose the picture
            // source.
            _isMainPlayer = GameManager.Instance.PlayerMetadata.Equals(player);
            _playerName.text = player.Name;
            _score.text = player.RankPoints.ToString("N0");
            // Moves the left edge of the fill bar by 0 to 110 units according to the fraction; 0.5
            // gives 55. Mathf.Lerp clamps values outside 0–1.
            _rankFill.offsetMin = new UnityEngine.Vector2(UnityEngine.Mathf.Lerp(0, 110, rankPercentage), _rankFill.offsetMin.y);
            
            SetTrophy();
            SetProfileImage();
            SetFlagImage();
        }

        private void SetTrophy()
        {
            // Only indexes 0, 1 and 2 get a trophy, each using the sprite at the same position in
            // _trophyTextures, so that array needs at least three entries.
            bool isTrophyNeeded = Index < 3;
            
            _trophy.gameObject.SetActive(isTrophyNeeded);

            if (isTrophyNeeded)
            {
                _trophy.sprite = _trophyTextures[Index];
                // Resizes the image to the chosen sprite, since the three trophy sprites can
                // differ in size.
                _trophy.SetNativeSize();
            }
        }

        public void SetBackgroundImage(UnityEngine.Sprite sprite)
        {
            _bgImage.sprite = sprite;
        }

        public void OnItemClicked()
        {
            Clicked.SafeInvoke(_player, _index);
        }

        private void SetProfileImage()
        {
            _profileImg.sprite = null;
            
            var pirateKingsFacebook = global::JellyTools.JellyServiceLocator.PirateKingsFacebook;

            // For the local player the Facebook picture depends on being logged in; for anyone
            // else it depends on having a nonzero FBID. Otherwise the pirate avatar is shown.
            bool isNeededToGetFbPic = _isMainPlayer ? pirateKingsFacebook.IsLoggedIn : _player.FBID != 0;
            
            if (isNeededToGetFbPic)
            {
                GetProfilePicFromFacebook(_player);
            }
            else
            {
                SetPlayerAvatar();
            }
        }

        private void SetPlayerAvatar()
        {
            ProfileImageHelper.GetPlayerAvatar(_player.PirateAvatar, OnPlayerAvatarReceived);
        }

        private void OnPlayerAvatarReceived(UnityEngine.Sprite avatar)
        {
            _profileImg.sprite = avatar;
        }

        private void SetFlagImage()
        {
            _flagImg.texture = null;
            
            // An avatar id missing from the inventory is swapped for the default avatar id, so the
            // indexer below is always given an id that exists.
            string avatarId = _player.PirateAvatar;
            bool isPlayerAvatarExists = global::JellyTools.JellyServiceLocator.PirateAvatarsInventory.IsAvatarExists(avatarId);
            
            if (!isPlayerAvatarExists)
            {
                avatarId = global::JellyTools.JellyServiceLocator.PirateAvatarsInventory.DefaultPirateAvatarId;
            }
            
            PirateAvatar avatar = global::JellyTools.JellyServiceLocator.PirateAvatarsInventory[avatarId];
            // The callback ignores the result type and reads the flag texture from the icons it is
            // handed.
            avatar.GetIconsVisualDataAsync(
                (PirateAvatarsInventoryCallResultType callResult, PirateAvatarIconsVisualData icons) => { _flagImg.texture = icons.PirateFlagTexture; });
        }

        private void GetProfilePicFromFacebook(SimplePlayer player)
        {
            _profileImg.sprite = null;
            ProfileImageHelper.GetFacebookProfileImage(player.FBID.ToString(), OnFacebookImageReceived);
        }

        /// <summary>
        /// A reply is applied only if it is for the FBID of the player bound now, so a reply
        /// arriving after the row was rebound is ignored.
        /// </summary>
        private void OnFacebookImageReceived(UnityEngine.Sprite sprite, string scopeId)
        {
            var itemPlayerFacebookId = _player.FBID.ToString();
            
            if (scopeId == itemPlayerFacebookId)
            {
                _profileImg.sprite = sprite;
            }
        }
    }
}
