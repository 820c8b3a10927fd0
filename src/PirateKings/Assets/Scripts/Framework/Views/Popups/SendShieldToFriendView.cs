/*
 * Runs the popup where the player picks a friend to send a shield to. It keeps the full friend
 * list, sorts it with the friend comparer and hands either that list or a filtered copy to the
 * friends list widget. Search text goes into an Rx subject that is throttled, so filtering runs
 * only after typing pauses, and empty text restores the full list. The send and invite actions are
 * raised as events for outside listeners. Awake must run first, because it creates the subject and
 * caches the button's original materials.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using JellyTools.Extensions;
using PirateKings.Framework.Views;
using PirateKings.GUI.SendShield;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace PirateKings.Assets.Scripts.Framework.Views.Popups
{
    public class SendShieldToFriendView : BasePopupView
    {
        public event Action SendButtonClicked;
        public event Action InviteFriendsButtonClicked;

        #region CONST
        /// <summary>
        /// Limits for the inspector slider on _throttelingTime, plus its default of 0.5 seconds.
        /// </summary>
        private const float THROTTLE_MIN = 0.1f;
        private const float THROTTLE_MAX = 2.0f;
        private const float THROTTLE_DEFAULT = 0.5f;

        /// <summary>
        /// Alpha added once per frame, so fading from 0 to 1 takes about 100 frames and depends on
        /// frame rate.
        /// </summary>
        private const float SHIELD_SENT_CANVAS_ALPHA_CHANGE_RATE = 0.01f;
        #endregion

        #region UNITY EDITOR VARIABLES
        [SerializeField]
        private SendShieldFriendsList _friendsList;

        [SerializeField]
        private Material _disableSendButtonTextMaterial;

        [SerializeField]
        private Material _disableSendButtonMaterial;

        [SerializeField]
        private Button _sendButton;

        [SerializeField]
        private TextMeshProUGUI _sendButtonText;

        /// <summary>
        /// Seconds the search text must stay unchanged before filtering runs; it is read once in
        /// Awake, so later changes do not affect the throttle.
        /// </summary>
        [SerializeField]
        [Range(THROTTLE_MIN, THROTTLE_MAX)]
        private float _throttelingTime = THROTTLE_DEFAULT;

        [SerializeField]
        private CanvasGroup _chooseFriendCanvasGroup;

        [SerializeField]
        private CanvasGroup _shieldSentCanvasGroup;

        // Time in seconds to wait before closing popup with success summary after sending
        [SerializeField]
        [Range(0.5f, 3f)]
        private float _closeAfterSendDelay = 2f;

        [SerializeField]
        private Transform _facebookMessagesParent;

        [SerializeField]
        private GameObject _noFriendsMessage;

        #endregion

        #region PUBLIC PROPERTIES
        public SendShieldFriendsList FriendsList { get { return _friendsList; } }
        public float CloseAfterSendDelay { get { return _closeAfterSendDelay; } }
        /// <summary>
        /// Last text delivered by the throttle; null until the first throttled value arrives.
        /// </summary>
        public string AppliedFilter { get; private set; }
        #endregion

        #region PRIVATE VARIABLES
        /// <summary>
        /// Holds the caller's list itself rather than a copy, and it is sorted in place.
        /// </summary>
        private List<ShieldGiftFriend> _friends;
        private readonly ShieldGiftFriend.ShieldGiftFriendComparer _giftShieldFriendComparer = new ShieldGiftFriend.ShieldGiftFriendComparer();
        /// <summary>
        /// Cached in Awake so that re-enabling the send button can restore the original materials
        /// after the disabled ones were swapped in.
        /// </summary>
        private Material _sendButtonSourceMaterial;
        private Material _sendButtonTextSourceMaterial;
        private Subject<string> _searchFieldTexChangedSubject;
        private RectTransform _instantiatedFacebookMessage;

        #endregion

        #region METHODS

        protected override void Awake()
        {
            base.Awake();

            // Must exist before OnSearchFriendsTextChange is called, or pushing text would hit a
            // null subject.
            _searchFieldTexChangedSubject = new Subject<string>();
            _sendButtonSourceMaterial = _sendButton.image.material;
            _sendButtonTextSourceMaterial = _sendButtonText.fontMaterial;

            // Throttle emits only the latest value after a quiet period: typing "a", "ab", "abc"
            // within 0.5 seconds of each other delivers only "abc", 0.5 seconds after the last
            // keystroke.
            _searchFieldTexChangedSubject
                .Throttle(TimeSpan.FromSeconds(_throttelingTime))
                .Subscribe(OnSearchTextThrottleEnd);
        }

        public void SwitchToShieldSentView()
        {
            _chooseFriendCanvasGroup.interactable = false;
            _chooseFriendCanvasGroup.gameObject.SetActive(false);
            // The fade raises the group's alpha only; it does not activate the group's GameObject
            // or make it interactable.
            StartCoroutine(AnimateShieldSentCanvas());
        }

        public void SwitchToAddMatiesView()
        {
            // Each call instantiates a new copy of the message and keeps only the latest
            // reference.
            _instantiatedFacebookMessage = TurnOnFacebookMessage(_noFriendsMessage);
        }

        private RectTransform TurnOnFacebookMessage(GameObject message)
        {
            GameObject notification = (GameObject)Instantiate(message);
            RectTransform recTransform = notification.GetComponent<RectTransform>();
            // Passing false keeps the prefab's local layout relative to the new parent instead of
            // preserving its world position.
            recTransform.SetParent(_facebookMessagesParent, false);

            _chooseFriendCanvasGroup.interactable = false;
            _chooseFriendCanvasGroup.gameObject.SetActive(false);

            _shieldSentCanvasGroup.interactable = false;
            _shieldSentCanvasGroup.gameObject.SetActive(false);

            return recTransform;
        }

        private IEnumerator AnimateShieldSentCanvas()
        {
            // Ends once alpha reaches 1; if the group is already fully opaque the coroutine
            // finishes at once.
            while (_shieldSentCanvasGroup.alpha < 1)
            {
                _shieldSentCanvasGroup.alpha += SHIELD_SENT_CANVAS_ALPHA_CHANGE_RATE;
                yield return null;
            }
        }

        /// <summary>
        /// The materials and the interactable flag are switched together, so a disabled button also
        /// looks disabled.
        /// </summary>
        public void SetSendButtonInteractable(bool interractable)
        {
            Material newButtonMaterial = interractable ? _sendButtonSourceMaterial : _disableSendButtonMaterial;
            Material newButtonTextMaterial = interractable ? _sendButtonTextSourceMaterial : _disableSendButtonTextMaterial;

            _sendButton.image.material = newButtonMaterial;
            _sendButtonText.fontMaterial = newButtonTextMaterial;
            _sendButton.interactable = interractable;
        }

        public void OnSendShieldButtonClicked()
        {
            SendButtonClicked.SafeInvoke();
        }

        /// <summary>
        /// Sorts the caller's list in place and passes that same list to the widget.
        /// </summary>
        public void InitializeFriendsList(List<ShieldGiftFriend> friends)
        {
            _friends = friends;
            _friends.Sort(_giftShieldFriendComparer);
            _friendsList.Init(friends);
        }

        public void OnSearchFriendsTextChange(string textForFilter)
        {
            _searchFieldTexChangedSubject.OnNext(textForFilter);
        }

        /// <summary>
        /// Null or empty text shows the whole list again; any other text builds a filtered list.
        /// </summary>
        private void OnSearchTextThrottleEnd(string textForFilter)
        {
            AppliedFilter = textForFilter;
            bool isFilterListRequest = !string.IsNullOrEmpty(textForFilter);
            if (isFilterListRequest)
            {
                FilterList(textForFilter);
            }
            else
            {
                SortAndSetFriendsList(_friends);
            }
        }

        /// <summary>
        /// Builds a new list, so _friends keeps every friend and a later empty search can restore
        /// them.
        /// </summary>
        private void FilterList(string filterText)
        {
            var filteredList = new List<ShieldGiftFriend>();
            foreach (ShieldGiftFriend friend in _friends)
            {
                if (friend.IncludedInFilter(filterText))
                {
                    filteredList.Add(friend);
                }
            }
            SortAndSetFriendsList(filteredList);
        }

        private void SortAndSetFriendsList(List<ShieldGiftFriend> friends)
        {
            friends.Sort(_giftShieldFriendComparer);
            _friendsList.Init(friends);
        }

        public void OnClosePopupButtonClicked()
        {
            ReportCloseClicked();
        }
        #endregion
    }
}
