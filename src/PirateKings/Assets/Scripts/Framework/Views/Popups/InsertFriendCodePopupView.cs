/*
 * Lets a player type a friend's code, search for that player and send a friend request. Input is
 * filtered to uppercase letters and digits, and the search button is enabled only at exactly eight
 * characters. A search raises SearchButtonClicked and sets the animator's searching state. The
 * result comes back through OnSearchCompleted, which shows the found player and stores it for
 * SendRequestButtonClickedFromUI. The typed text and the stored player are cleared each time the
 * popup is enabled and when going back.
 */
using System;
using System.Text.RegularExpressions;
using JellyTools;
using JellyTools.Extensions;
using PirateKings.Framework.Views;
using PirateKings.Utils;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace PirateKings.Assets.Scripts.Framework.Views.Popups
{
    public class InsertFriendCodePopupView : BasePopupView
    {
        private const int CODE_LENGTH = 8;
        /// <summary>
        /// Matched against one typed character at a time, so only ASCII letters and digits pass.
        /// </summary>
        private const string CODE_REGEX = "^[a-zA-Z0-9]+$";
        
        [SerializeField] private Button _searchButton;
        [SerializeField] private Animator _animator;
        [SerializeField] private InputField _inputField;
        
        [Header("Player Details")]
        [SerializeField] private Image _playerImage;
        [SerializeField] private TextMeshProUGUI _playerName;
        [SerializeField] private TextMeshProUGUI _starsAmount;
        [SerializeField] private TextMeshProUGUI _islandName;
        [SerializeField] private TextMeshProUGUI _errorMessage;

        /// <summary>
        /// Sprite on the profile image at start, put back on back so that a previous search's
        /// picture does not stay.
        /// </summary>
        private Sprite _initialProfileSprite;
        private SimplePlayer _invitedPlayer;

        public event Action<string> SearchButtonClicked;
        public event Action BackButtonClicked;
        public event Action<SimplePlayer> SendRequestButtonClicked;

        protected override void Start()
        {
            base.Start();
            _initialProfileSprite = _playerImage.sprite;
            
            // InputField calls this for each typed character, and returning '\0' drops the
            // character.
            _inputField.onValidateInput = OnValidateInput;
        }

        private char OnValidateInput(string text, int charIndex, char addedChar)
        {
            // e.g. 'k' becomes 'K', '7' stays '7', and '-' or a space is rejected.
            return Regex.IsMatch(addedChar.ToString(), CODE_REGEX) ? Char.ToUpper(addedChar) : '\0';
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            
            ClearData();
        }
        
        public void SearchButtonClickedFromUI()
        {
            StartSearch();
            SearchButtonClicked.SafeInvoke(_inputField.text);
        }

        private void StartSearch()
        {
            _animator.SetBool("IsSearching", true);
        }

        private void StopSearch()
        {
            _animator.SetBool("IsSearching", false);
        }
        
        public void BackButtonClickedFromUI()
        {
            BackButtonClicked.SafeInvoke();
            _animator.SetTrigger("BackClicked");

            _playerImage.sprite = _initialProfileSprite;
            
            ClearData();
        }

        private void ClearData()
        {
            _inputField.text = string.Empty;
            _invitedPlayer = null;
        }
        
        public void SendRequestButtonClickedFromUI()
        {
            // Depends on OnSearchCompleted having stored a valid player, because enable and back
            // both reset _invitedPlayer to null; the event and analytics run before the popup
            // reports its close.
            SendRequestButtonClicked.SafeInvoke(_invitedPlayer);
            AnalyticsManager.LogFriendRequestSent(_invitedPlayer.SecretKey);
            ReportCloseClicked();
        }

        public void CloseButtonClickedFromUI()
        {
            ReportCloseClicked();
        }

        public void InputFieldTextChange(string text)
        {
            // Length counts only accepted characters, so "AB12CD34" enables the button and 7 or 9
            // characters disable it.
            _searchButton.interactable = text.Length == CODE_LENGTH;
        }
        
        public void OnSearchCompleted(SimplePlayer player, bool isPlayerValid, string errorMessage)
        {
            // The error text is replaced on every result, valid or not, and the searching state
            // ends either way.
            _animator.SetBool("IsPlayerFound", isPlayerValid);
            _errorMessage.text = errorMessage;
            StopSearch();

            // On failure, the shown details and _invitedPlayer are left as they were.
            if (!isPlayerValid)
            {
                return;
            }

            SetPlayerDetails(player);
            _invitedPlayer = player;
        }

        private void SetPlayerDetails(SimplePlayer player)
        {
            SetPlayerImage(player);
            _playerName.text = player.Name;
            _starsAmount.text = player.RankPoints.ToString("N0");
            _islandName.text = JellyServiceLocator.ResourceManager.GetIslandName(player.IslandLevel);
        }

        private void SetPlayerImage(SimplePlayer player)
        {
            // An FBID of 0 loads the in-game avatar from PirateAvatar; any other value fetches the
            // profile image by that id as a string. Both set the sprite in a callback, which may
            // arrive after a later search has started.
            if (player.FBID == 0)
            {
                ProfileImageHelper.GetPlayerAvatar(player.PirateAvatar, sprite => { _playerImage.sprite = sprite; });
            }
            else
            {
                ProfileImageHelper.GetFacebookProfileImage(player.FBID.ToString(), (sprite, str) => { _playerImage.sprite = sprite; });
            }
        }
    }
}
