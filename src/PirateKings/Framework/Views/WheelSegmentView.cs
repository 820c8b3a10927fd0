/*
 * Drives one segment of the main wheel: exactly one of its two text fields is visible, chosen by
 * whichever text setter ran last, the icon hides when given no sprite, and the skin and powerup
 * badge are set directly. PlayExchangeAnimation fires the Exchange trigger, swaps in the new icon
 * and alphabetic text, and raises ExchangeAnimationEnded itself in the same call.
 * OnExchangeAnimationEnded is public so an animation event can call it too. Every serialized
 * reference is null-checked, so missing parts are skipped.
 */
using System;
using strange.extensions.mediation.impl;
using TMPro;
using UnityEngine;

namespace PirateKings.Framework.Views
{
    /// <summary>
    /// One segment of the wheel: its label (numeric for cash, alphabetic otherwise), its icon, its skin and the
    /// double hit powerup badge. The exchange animation swaps icon and text (PirateKings button spin modes).
    /// </summary>
    public class WheelSegmentView : View
    {
        private const string EXCHANGE_TRIGGER = "Exchange";
        private const string CASH_WHEEL_END_TRIGGER = "CashWheelEnd";

        [SerializeField] private TextMeshPro _numericText;
        [SerializeField] private TextMeshPro _alphabeticText;
        [SerializeField] private SpriteRenderer _icon;
        [SerializeField] private GameObject _doubleHitPowerupIcon;
        [SerializeField] private Animator _animator;

        public MeshRenderer SegmentMeshRenderer;

        public event Action ExchangeAnimationEnded;

        public void SetNumericText(string text)
        {
            // Showing one field and hiding the other keeps the two texts exclusive, e.g. a cash
            // amount replaces an earlier alphabetic label.
            SetActive(_numericText, true);
            SetActive(_alphabeticText, false);
            if (_numericText != null) _numericText.text = text;
        }

        public void SetAlphabeticText(string text)
        {
            SetActive(_alphabeticText, true);
            SetActive(_numericText, false);
            if (_alphabeticText != null) _alphabeticText.text = text;
        }

        public void SetIcon(Sprite icon)
        {
            if (_icon == null) return;
            // Null hides the icon object, which SetNoIcon relies on.
            _icon.gameObject.SetActive(icon != null);
            _icon.sprite = icon;
        }

        public void SetNoIcon()
        {
            SetIcon(null);
        }

        public void SetDoubleHitPowerupIcon(bool isActive)
        {
            if (_doubleHitPowerupIcon != null)
            {
                _doubleHitPowerupIcon.SetActive(isActive);
            }
        }

        public void SetSkin(Texture2D skinTexture)
        {
            if (SegmentMeshRenderer != null)
            {
                // Renderer.material gives this renderer its own instance, so only this segment's
                // texture changes.
                SegmentMeshRenderer.material.mainTexture = skinTexture;
            }
        }

        public void SetSkin(Material skinMaterial)
        {
            if (SegmentMeshRenderer != null)
            {
                SegmentMeshRenderer.material = skinMaterial;
            }
        }

        public void PlayExchangeAnimation(Sprite icon, string text)
        {
            if (_animator != null)
            {
                // With no animator the swap and the ended event still happen.
                _animator.SetTrigger(EXCHANGE_TRIGGER);
            }

            // The text goes through SetAlphabeticText, so after an exchange the numeric field is
            // hidden even if the segment showed cash.
            SetIcon(icon);
            SetAlphabeticText(text);

            // the swap is shown at once; the animation only dresses it
            OnExchangeAnimationEnded();
        }

        public void PlayCashWheelEndAnimation()
        {
            if (_animator != null)
            {
                // Only fires the trigger; no content changes and no event is raised.
                _animator.SetTrigger(CASH_WHEEL_END_TRIGGER);
            }
        }

        // Animation event
        public void OnExchangeAnimationEnded()
        {
            // Subscribers are called synchronously; with none this does nothing.
            if (ExchangeAnimationEnded != null)
            {
                ExchangeAnimationEnded();
            }
        }

        private static void SetActive(Component component, bool isActive)
        {
            // Takes a Component so the TextMeshPro fields can be toggled through their GameObject.
            if (component != null)
            {
                component.gameObject.SetActive(isActive);
            }
        }
    }
}
