/*
 * Drives the visuals of one bet-wheel segment from outside calls: text setters fill the labels and
 * cash amounts, Show and Hide methods toggle the badge, shield, wedge and icon objects, and Play
 * methods show an object and then fire an Animator trigger. Every serialized reference is checked
 * for null before use, so a prefab that leaves some fields unassigned still works with the rest.
 * All triggers go through one helper that does nothing while the animator is disabled, so after
 * SetAnimatorActive(false) the Play methods only show their objects.
 */
using strange.extensions.mediation.impl;
using TMPro;
using UnityEngine;

namespace PirateKings.Framework.Views
{
    /// <summary>
    /// One segment of the bet wheel: label, golden label and wedge, cash amounts, the main icon, the cash-shield
    /// icon and the "xN" bet multiplier badge, with their effects.
    /// </summary>
    public class WheelBetSegmentView : View
    {
        /// <summary>
        /// Trigger names sent to the Animator; each must match a trigger parameter in the segment's
        /// animator controller for its effect to play.
        /// </summary>
        private const string LABEL_EFFECT_FORWARD_TRIGGER = "LabelForward";
        private const string LABEL_EFFECT_BACKWARD_TRIGGER = "LabelBackward";
        private const string BADGE_EFFECT_TRIGGER = "Badge";
        private const string SHIELD_EFFECT_TRIGGER = "ShieldIcon";

        [SerializeField] private TextMeshPro _label;
        [SerializeField] private TextMeshPro _goldenLabel;
        [SerializeField] private TextMeshPro _cashText;
        [SerializeField] private TextMeshPro _goldCashText;
        [SerializeField] private TextMeshPro _multiplierBadgeText;
        [SerializeField] private GameObject _multiplierBadge;
        [SerializeField] private SpriteRenderer _mainIcon;
        [SerializeField] private GameObject _cashShieldIcon;
        [SerializeField] private GameObject _goldenWedge;
        [SerializeField] private Animator _animator;
        [SerializeField] private ParticleSystem[] _particles;

        /// <summary>
        /// The segment's mesh, whose material the two SetSkin overloads change.
        /// </summary>
        public MeshRenderer SegmentMeshRenderer;

        public void SetSkin(Texture2D skinTexture)
        {
            if (SegmentMeshRenderer != null)
            {
                // Renderer.material gives this renderer its own material instance, so the new
                // texture reaches only this segment and not others that share the material.
                SegmentMeshRenderer.material.mainTexture = skinTexture;
            }
        }

        public void SetSkin(Material skinMaterial)
        {
            if (SegmentMeshRenderer != null)
            {
                // Replaces the whole material, shader and textures included, instead of only its
                // main texture.
                SegmentMeshRenderer.material = skinMaterial;
            }
        }

        public void SetAnimatorActive(bool isActive)
        {
            if (_animator != null)
            {
                // While the animator is disabled, Trigger skips SetTrigger, so the Play methods
                // below only toggle objects.
                _animator.enabled = isActive;
            }
        }

        public void SetMultiplierBadgeText(string text)
        {
            if (_multiplierBadgeText != null) _multiplierBadgeText.text = text;
        }

        public void ShowMultiplierBadgeIcon()
        {
            SetActive(_multiplierBadge, true);
        }

        public void HideMutiplierBadgeIcon()
        {
            SetActive(_multiplierBadge, false);
        }

        public void PlayBadgeEffect()
        {
            ShowMultiplierBadgeIcon();
            // The badge is shown first so it is visible when the Badge trigger plays; the trigger
            // is dropped if the animator is disabled.
            Trigger(BADGE_EFFECT_TRIGGER);
        }

        public void TurnOffBadgeEffect()
        {
            // Only hides the badge object; no trigger is sent.
            HideMutiplierBadgeIcon();
        }

        public void SetActiveLabel(bool isActive)
        {
            if (_label != null) _label.gameObject.SetActive(isActive);
        }

        public void SetLabelText(string text)
        {
            if (_label != null) _label.text = text;
        }

        public void SetActiveGoldenLabel(bool isActive)
        {
            if (_goldenLabel != null) _goldenLabel.gameObject.SetActive(isActive);
        }

        public void SetGoldenLabelText(string text)
        {
            if (_goldenLabel != null) _goldenLabel.text = text;
        }

        public void SetGoldenWedge(bool isActive)
        {
            SetActive(_goldenWedge, isActive);
        }

        public void SetCash(long cash)
        {
            // N0 groups thousands with no decimals in the current culture, e.g. 1234567 becomes
            // 1,234,567 under en-US.
            if (_cashText != null) _cashText.text = cash.ToString("N0");
        }

        public void SetGoldCash(long cash)
        {
            if (_goldCashText != null) _goldCashText.text = cash.ToString("N0");
        }

        public void SetIcon(Sprite icon)
        {
            if (_mainIcon == null) return;
            // A null sprite hides the icon object instead of leaving an empty renderer visible; a
            // non-null sprite shows it again.
            _mainIcon.gameObject.SetActive(icon != null);
            _mainIcon.sprite = icon;
        }

        public void HideSegementMainIcon()
        {
            if (_mainIcon != null) _mainIcon.gameObject.SetActive(false);
        }

        public void ShowCashShieldIcon()
        {
            SetActive(_cashShieldIcon, true);
        }

        public void HideCashShieldIcon()
        {
            SetActive(_cashShieldIcon, false);
        }

        public void PlayShieldIconEffect()
        {
            ShowCashShieldIcon();
            Trigger(SHIELD_EFFECT_TRIGGER);
        }

        public void HideShieldIconEffect()
        {
            HideCashShieldIcon();
        }

        public void PlayLabelEffect(bool playForward)
        {
            // Forward and backward are separate triggers, so the animator controller picks the
            // direction from which one it receives.
            Trigger(playForward ? LABEL_EFFECT_FORWARD_TRIGGER : LABEL_EFFECT_BACKWARD_TRIGGER);
        }

        public void StopAllParticels()
        {
            if (_particles == null) return;
            foreach (ParticleSystem particle in _particles)
            {
                // Unassigned array slots are skipped.
                if (particle != null) particle.Stop();
            }
        }

        private void Trigger(string trigger)
        {
            // Nothing is set while the animator is disabled, so a trigger requested then does not
            // play once it is enabled again.
            if (_animator != null && _animator.enabled)
            {
                _animator.SetTrigger(trigger);
            }
        }

        /// <summary>
        /// Shared null-tolerant toggle for the optional child objects.
        /// </summary>
        private static void SetActive(GameObject gameObject, bool isActive)
        {
            if (gameObject != null)
            {
                gameObject.SetActive(isActive);
            }
        }
    }
}
