/*
 * Shows one friend row in the gift-sending list: name, profile picture, a selection toggle and a
 * details button. Refresh binds a GiftFriend, starts the picture load and picks the enabled or
 * disabled look from whether a gift was already sent to that friend. SetChecked flips the bound
 * friend's selection and mirrors it on the toggle. Rows are reused for different friends, so each
 * Refresh rewrites every visual it touches.
 */
namespace PirateKings.Assets.Scripts.GUI.TopWoodBar.Gifts
{
    using PirateKings.Managers.Gifting;
    using PirateKings.Utils;
    using PirateKings.Managers.Audio;
    using PirateKings.Assets.Scripts.GUI.VirtualItemList;
    
    public class GiftFriendsListItemView : VirtualListItemView<GiftFriend>
    {
        /// <summary>
        /// Shader float that switches the grayscale effect on; it is set to 1 on this row's private
        /// material copy.
        /// </summary>
        private const string ENABLED_OUTGRAY_SHADER_PROPERTY_NAME = "_Enabled";
        private const float OUTGRAY_ENABLED_VALUE = 1f;

        [UnityEngine.SerializeField]
        private UnityEngine.UI.Image _profileImage;
        [UnityEngine.SerializeField]
        private UnityEngine.UI.Text _friendName;
        [UnityEngine.SerializeField]
        private UnityEngine.UI.Toggle _toggle;
        [UnityEngine.SerializeField]
        private UnityEngine.Material _outgraySourceMaterial;
        [UnityEngine.SerializeField]
        private UnityEngine.Material _outgrayTransparentSourceMaterial;
        [UnityEngine.SerializeField]
        private UnityEngine.UI.Image _backgroundImage;
        [UnityEngine.SerializeField]
        private UnityEngine.UI.Image _borderImage;
        [UnityEngine.SerializeField]
        private UnityEngine.UI.RawImage _profilePicOutlineImage;
        [UnityEngine.SerializeField]
        private UnityEngine.Color _enabledBgColor;
        [UnityEngine.SerializeField]
        private UnityEngine.Color _enabledTextColor;
        [UnityEngine.SerializeField]
        private UnityEngine.Color _disabledTextColor;
        [UnityEngine.SerializeField]
        private UnityEngine.UI.Button _detailsButton;
        
        private string _secretKey;
        private UnityEngine.Material _outgrayMaterial;
        /// <summary>
        /// Background tint for disabled rows: white with zero alpha, so the background disappears.
        /// </summary>
        private UnityEngine.Color _transparentColor = new UnityEngine.Color(1,1,1,0);
        /// <summary>
        /// Border tint for disabled rows: white at 30% alpha.
        /// </summary>
        private UnityEngine.Color _halfTransparentColor = new UnityEngine.Color(1,1,1,0.3f);

        public bool IsChecked
        {
            get
            {
                return _toggle.isOn;
            }
        }

        /// <summary>
        /// The source material is copied so that setting the shader flag changes only this row's
        /// material, not the shared asset used elsewhere.
        /// </summary>
        private void Awake ()
        {
            _outgrayMaterial = new UnityEngine.Material(_outgraySourceMaterial);
            _outgrayMaterial.SetFloat(ENABLED_OUTGRAY_SHADER_PROPERTY_NAME, OUTGRAY_ENABLED_VALUE);
        }

        /// <summary>
        /// The base call runs first, before any of this row's own visuals are rewritten.
        /// </summary>
        public override void Refresh(GiftFriend friend)
        {
            base.Refresh(friend);
            
            SetProfileImage(friend);
            
            _friendName.text = Localization.FixRightToLeft(friend.Name);
            
            _toggle.isOn = friend.IsSelected;
            
            if (friend.IsAlreadySentTo)
            {
                DisableItem();
            }
            else
            {
                EnableItem();
            }
        }
        
        private void SetProfileImage(GiftFriend friend)
        {
            // Clears the previous friend's picture, so a reused row shows nothing until the new
            // image arrives.
            _profileImage.sprite = null;

            // An FBID of 0 means no Facebook id, so the in-game pirate avatar is used instead.
            if (friend.PlayerData.FBID == 0)
            {
                SetPlayerAvatar(friend.PlayerData.PirateAvatar);
            }
            else
            {
                ProfileImageHelper.GetFacebookProfileImage(friend.PlayerData.FBID.ToString(), OnFacebookImageReceived);
            }
        }
        
        private void SetPlayerAvatar (string pirateAvatarId)
        {
            ProfileImageHelper.GetPlayerAvatar(pirateAvatarId, (UnityEngine.Sprite sprite) =>
                {
                    _profileImage.sprite = sprite;
                });
        }

        /// <summary>
        /// The reply is applied only if its scope id still matches the FBID of the friend bound
        /// now; a late reply meant for a friend this reused row no longer shows is dropped.
        /// </summary>
        private void OnFacebookImageReceived(UnityEngine.Sprite sprite, string scopeId)
        {
            if (scopeId == Data.PlayerData.FBID.ToString())
            {
                _profileImage.sprite = sprite;
            }
        }

        private void SetProfileImage()
        {
        }

        /// <summary>
        /// Undoes every change made by DisableItem: the materials go back to the default UI
        /// material and the colors to the enabled palette.
        /// </summary>
        private void EnableItem()
        {
            _detailsButton.interactable = true;
            _toggle.gameObject.SetActive(true);
            _profileImage.material = null;
            _profilePicOutlineImage.material = null;
            _backgroundImage.color = _enabledBgColor;
            _borderImage.color = UnityEngine.Color.white;
            _friendName.color =_enabledTextColor;
        }
        
        /// <summary>
        /// Used for friends who already received a gift: it hides the toggle, blocks the details
        /// button, grays the picture and fades the background and border.
        /// </summary>
        private void DisableItem()
        {
            _detailsButton.interactable = false;
            _toggle.gameObject.SetActive(false);
            _profileImage.material = _outgrayMaterial;
            _profilePicOutlineImage.material = _outgrayTransparentSourceMaterial;
            _backgroundImage.color = _transparentColor;
            _borderImage.color = _halfTransparentColor;
            _friendName.color = _disabledTextColor;
        }
        
        /// <summary>
        /// Plays a click sound, flips the bound friend's IsSelected flag, then sets the toggle from
        /// that flag, so the data and the toggle stay in step.
        /// </summary>
        public void SetChecked()
        {
            JellySingletonHolder<AudioManager, AudioManager>.Instance.PlayFX(AudioManager.SoundFXType.WheelSwitchCenterOut);
            Data.IsSelected = !Data.IsSelected;
            _toggle.isOn = Data.IsSelected;
        }
    }
}
