/*
 * Holds the parts of the popup layer that sit outside single popups: two sets of dark backgrounds,
 * a loader, an animated text message, and a lookup of popup prefabs from the required
 * PopupPrefabsHolder. Clicks on either background set, and the end of the text message's fade in
 * or fade out, are passed on as this view's own events. Subscriptions are made in Awake and
 * removed in OnDestroy. Background changes run as coroutines on this object, so they advance only
 * while it is active.
 */
using System;
using JellyTools.Extensions;
using PirateKings.Framework.Behaviours;
using PirateKings.Framework.DataTypes;
using PirateKings.GUI.Darkbackground;
using TMPro;
using UnityEngine;
using strange.extensions.mediation.impl;

namespace PirateKings.Framework.Views
{
    [RequireComponent(typeof(PopupPrefabsHolder))]
    public class PopupManagerView : View
    {
        private const string SHOW_TEXT_MESSAGE_TRIGGER_NAME = "show_text_message";
        private const string HIDE_TEXT_MESSAGE_TRIGGER_NAME = "hide_text_message";

        [SerializeField] private StrangeUguiDarkBackgrounds _backgrounds;
        [SerializeField] private StrangeUguiDarkBackgrounds _fxBackgrounds;
        [SerializeField] private GameObject _loader;
        [SerializeField] private Animator _textMessageAnimator;
        [SerializeField] private TextMeshProUGUI _textMessageText;

        private PopupPrefabsHolder _prefabsHolder;

        /// <summary>
        /// True whenever the text's alpha is above zero, which includes the middle of a fade in or
        /// fade out, not only the fully shown state.
        /// </summary>
        public bool IsTextMessageVisible { get { return _textMessageText.color.a > 0; } }

        /// <summary>
        /// Both background sets feed the same handler, so listeners get the background type but
        /// cannot tell which set was clicked.
        /// </summary>
        public event Action<StrangeUguiDarkBackgrounds.BackgroundType> BackgroundClicked;

        public event Action TextMessageFadedIn;
        public event Action TextMessageFadedOut;

        protected override void Awake()
        {
            base.Awake();
            _prefabsHolder = GetComponent<PopupPrefabsHolder>();

            SubscribeToBackgroundClicked();
            SubscribeToFxBackgroundClicked();
            SubscribeToTextMessageEvents();
        }

        private void SubscribeToBackgroundClicked()
        {
            // Removing the handler before adding it leaves exactly one subscription even if setup
            // runs more than once.
            _backgrounds.BackgroundClicked -= OnBackgroundClicked;
            _backgrounds.BackgroundClicked += OnBackgroundClicked;
        }

        private void SubscribeToFxBackgroundClicked()
        {
            _fxBackgrounds.BackgroundClicked -= OnBackgroundClicked;
            _fxBackgrounds.BackgroundClicked += OnBackgroundClicked;
        }
        
        private void SubscribeToTextMessageEvents()
        {
            // The controller must contain both behaviours; if either is missing, GetBehaviour
            // returns null and the subscription throws.
            var fadeInBehaviour = _textMessageAnimator.GetBehaviour<TextMessageFadeInEnd>();
            fadeInBehaviour.FadeInEnded -= OnTextMessageFadeInEnded;
            fadeInBehaviour.FadeInEnded += OnTextMessageFadeInEnded;

            var fadeOutBehaviour = _textMessageAnimator.GetBehaviour<TextMessageFadeOutEnd>();
            fadeOutBehaviour.FadeOutEnded -= OnTextMessageFadeOutEnded;
            fadeOutBehaviour.FadeOutEnded += OnTextMessageFadeOutEnded;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            UnsubscribeFromBackgroundClicked();
            UnsubscribeFromFxBackgroundClicked();
            UnsubscribeFromTextMessageEvents();
        }

        private void UnsubscribeFromBackgroundClicked()
        {
            _backgrounds.BackgroundClicked -= OnBackgroundClicked;
        }

        private void UnsubscribeFromFxBackgroundClicked()
        {
            _fxBackgrounds.BackgroundClicked -= OnBackgroundClicked;
        }

        private void UnsubscribeFromTextMessageEvents()
        {
            // Unity's null check also catches an animator that is already destroyed, so no
            // behaviour lookup runs on it.
            if (_textMessageAnimator == null || _textMessageAnimator.gameObject == null)
            {
                return;
            }

            var fadeInBehaviour = _textMessageAnimator.GetBehaviour<TextMessageFadeInEnd>();

            // Unlike subscribing, unsubscribing accepts a missing behaviour without throwing.
            if (fadeInBehaviour != null)
            {
                fadeInBehaviour.FadeInEnded -= OnTextMessageFadeInEnded;
            }

            var fadeOutBehaviour = _textMessageAnimator.GetBehaviour<TextMessageFadeOutEnd>();

            if (fadeOutBehaviour != null)
            {
                fadeOutBehaviour.FadeOutEnded -= OnTextMessageFadeOutEnded;
            }
        }

        public void ShowLoader()
        {
            _loader.SetActive(true);
        }

        public void HideLoader()
        {
            _loader.SetActive(false);
        }

        public void ShowTextMessage(string textMessage)
        {
            _textMessageText.text = textMessage;
            // The text is set before the trigger so that the fade in shows the new message;
            // TextMessageFadedIn fires when the fade in ends.
            _textMessageAnimator.SetTrigger(SHOW_TEXT_MESSAGE_TRIGGER_NAME);
        }

        public void HideTextMessage()
        {
            _textMessageAnimator.SetTrigger(HIDE_TEXT_MESSAGE_TRIGGER_NAME);
        }
        

        /// <summary>
        /// isFxBackground picks the set, and the other two flags go unchanged to that set's
        /// SetBackground coroutine.
        /// </summary>
        public void DisplayBackground(StrangeUguiDarkBackgrounds.BackgroundType backgroundType, bool dontWaitForPreviousBackgroundHide, bool isFxBackground, bool resetBackgroundOrder = false)
        {
            if (isFxBackground)
            {
                StartCoroutine(_fxBackgrounds.SetBackground(backgroundType, dontWaitForPreviousBackgroundHide, resetBackgroundOrder));
            }
            else
            {
                StartCoroutine(_backgrounds.SetBackground(backgroundType, dontWaitForPreviousBackgroundHide, resetBackgroundOrder));
            }
        }

        public void HideBackground()
        {
            // Both sets are moved to None with false for both flags, and the two coroutines run
            // side by side.
            StartCoroutine(_fxBackgrounds.SetBackground(StrangeUguiDarkBackgrounds.BackgroundType.None, false, false));
            StartCoroutine(_backgrounds.SetBackground(StrangeUguiDarkBackgrounds.BackgroundType.None, false, false));
        }

        public PopupNameTypeToPrefab GetPopupIntantiateData(PopupNamesType popupName)
        {
            // RequireComponent keeps the holder on this object, and Awake caches it.
            return _prefabsHolder.GetPopupIntantiateData(popupName);
        }

        private void OnBackgroundClicked(StrangeUguiDarkBackgrounds.BackgroundType backgroundType)
        {
            BackgroundClicked.SafeInvoke(backgroundType);
        }

        private void OnTextMessageFadeInEnded()
        {
            TextMessageFadedIn.SafeInvoke();
        }

        private void OnTextMessageFadeOutEnded()
        {
            TextMessageFadedOut.SafeInvoke();
        }
    }
}
