/*
 * Shows a promotional navigation button that slides in and out through the animator's IsVisible
 * flag, with two alternative countdown displays: each initializer activates one and hides the
 * other. Clicks are re-raised as ButtonClicked, and DestroyOnEndOfTimer makes the special-offer
 * timer's End event destroy the whole button.
 */
using System;
using JellyTools.Extensions;
using PirateKings.GUI;
using UnityEngine;
using UnityEngine.UI;

namespace PirateKings.Assets.Scripts.Framework.Views.NavButtons
{
    public class PromotionalNavButtonView : strange.extensions.mediation.impl.View
    {
        private const string IS_VISIBLE_ANIMATION_PARAM_NAME = "IsVisible";

        [SerializeField] private ShopTimer _buttonTimer;
        [SerializeField] private StopWatchCustomFormat _timer;
        [SerializeField] private Image _buttonImage;
        [SerializeField] private Animator _animator;
        [SerializeField] private RectTransform _rectTransform;
        [SerializeField] private Button _promoIconButton;

        /// <summary>
        /// Starts hidden so the first Show goes through.
        /// </summary>
        private bool _isHidden = true;
        
        public event Action ButtonClicked;
        
        public void DestroySelf()
        {
            _timer.End -= DestroySelf;
            Destroy(gameObject);
        }

        public void SetImage(Sprite sprite)
        {
            _buttonImage.sprite = sprite;
        }

        public void Show()
        {
            // Show is skipped when already shown or when no sprite is set, so SetImage must come
            // first.
            if (!_isHidden || _buttonImage.sprite == null)
            {
                return;
            }

            _animator.SetBool(IS_VISIBLE_ANIMATION_PARAM_NAME, true);
            _isHidden = false;
            EnableButton();
        }

        public void HideTimers()
        {
            _timer.gameObject.SetActive(false);
            _buttonTimer.gameObject.SetActive(false);
        }

        public void Hide()
        {
            // Hide has no already-hidden check, so it may set the flag and disable the button
            // again; like Show it does nothing without a sprite.
            if (_buttonImage.sprite == null)
            {
                return;
            }

            _animator.SetBool(IS_VISIBLE_ANIMATION_PARAM_NAME, false);
            _isHidden = true;
            DisableButton();
        }

        public void DisableButton()
        {
            _promoIconButton.interactable = false;
        }
        
        public void EnableButton()
        {
            _promoIconButton.interactable = true;
        }

        public void InitializeTimer(int remainingTimeInSeconds)
        {
            _timer.gameObject.SetActive(false);
            _buttonTimer.gameObject.SetActive(true);
            _buttonTimer.Initialize(remainingTimeInSeconds);
            _buttonTimer.Show();
        }
        
        public void InitializeSpecialOfferTimer(int remainingSeconds)
        {
            _buttonTimer.gameObject.SetActive(false);
            _timer.gameObject.SetActive(true);
            
            // A zero or negative time stops the special-offer timer instead of starting it.
            if (remainingSeconds > 0)
            {
                _timer.StartTimer(remainingSeconds);
            }
            else
            {
                _timer.Stop();
            }
        }

        public void TurnOff()
        {
            _animator.enabled = false;
            gameObject.SetActive(false);
        }

        public void ButtonClickedHandler()
        {
            ButtonClicked.SafeInvoke();
        }

        public void SetPosition(Vector2 position)
        {
            _rectTransform.anchoredPosition = position;
        }

        /// <summary>
        /// Toggles raycasts on the image only; the Button's interactable flag, set by Show and
        /// Hide, is separate.
        /// </summary>
        public void SetInteractable(bool isInteractable)
        {
            _buttonImage.raycastTarget = isInteractable;
        }

        public void DestroyOnEndOfTimer()
        {
            // Removing before adding keeps a single subscription on repeated calls; DestroySelf
            // removes it again before destroying.
            _timer.End -= DestroySelf;
            _timer.End += DestroySelf;
        }
    }
}
