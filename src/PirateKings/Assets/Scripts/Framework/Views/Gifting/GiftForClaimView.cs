/*
 * Shows one gift to collect and reports the claim click and the gift's expiry through two events.
 * The background color, icon and amount font material come from the serialized ValuableVisuals
 * table, matched by valuable type; a type with no entry leaves the current look in place.
 * Switching state turns on only the chosen one of the claim button, waiting, claimed and expired
 * objects. A coroutine counts the expiry down once per second and raises GiftExpired at zero.
 * Switching to claimed or expired stops the countdown, so GiftExpired does not fire after those.
 */
using System;
using System.Collections;
using JellyTools.Extensions;
using strange.extensions.mediation.impl;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Web_Service.ServerObjects.DataObjects;

namespace PirateKings.Assets.Scripts.Framework.Views.Gifting
{
    /// <summary>
    /// One gift of the collect tab: sender, picture, valuable and amount, an expiry countdown, and
    /// claim / waiting / claimed / expired states.
    /// </summary>
    public class GiftForClaimView : View
    {
        /// <summary>
        /// Holds one entry per valuable type, set in the inspector. GetVisuals uses the first entry
        /// whose Valuable matches.
        /// </summary>
        [Serializable]
        public class ValuableVisuals
        {
            public GiftValuableType Valuable;
            public Sprite Icon;
            public Color BackgroundColor;
            public Material FontMaterial;
        }

        [SerializeField] private TextMeshProUGUI _senderName;
        [SerializeField] private TextMeshProUGUI _amount;
        [SerializeField] private TextMeshProUGUI _expirationTimer;
        [SerializeField] private Image _profilePicture;
        [SerializeField] private Image _valuableIcon;
        [SerializeField] private Image _background;
        [SerializeField] private Sprite _systemProfilePicture;
        [SerializeField] private Sprite _systemTournamentPicture;
        [SerializeField] private Sprite _systemChallengePicture;
        [SerializeField] private ValuableVisuals[] _valuablesVisuals;
        [SerializeField] private GameObject _claimButton;
        [SerializeField] private GameObject _waitingForClaim;
        [SerializeField] private GameObject _claimed;
        [SerializeField] private GameObject _expired;
        [SerializeField] private GameObject _newBadge;

        /// <summary>
        /// The running countdown, or null when none runs. It is kept so that a restart or a state
        /// switch can stop it.
        /// </summary>
        private Coroutine _expirationTimerRoutine;

        public event Action ClaimClicked;
        public event Action GiftExpired;

        public GiftData SourceGiftData { get; set; }

        public void SetSenderName(string senderName)
        {
            _senderName.text = senderName;
        }

        public void SetStatus(GiftData.GiftStatusType status)
        {
            // Only the New status shows the badge; every other status hides it.
            _newBadge.SetActive(status == GiftData.GiftStatusType.New);
        }

        public void SetBackgroundColor(GiftValuableType valuable)
        {
            var visuals = GetVisuals(valuable);
            if (visuals != null)
            {
                _background.color = visuals.BackgroundColor;
            }
        }

        public void SetValuableIcon(GiftValuableType valuable)
        {
            var visuals = GetVisuals(valuable);
            if (visuals != null)
            {
                _valuableIcon.sprite = visuals.Icon;
            }
        }

        public void SetValuableFontAndMaterial(GiftValuableType valuable)
        {
            var visuals = GetVisuals(valuable);
            if (visuals != null)
            {
                _amount.fontMaterial = visuals.FontMaterial;
            }
        }

        public void SetAmount(string amount)
        {
            _amount.text = amount;
        }

        public void SetProfilePicture(Sprite picture)
        {
            _profilePicture.sprite = picture;
        }

        public void SetSystemProfilePicture()
        {
            _profilePicture.sprite = _systemProfilePicture;
        }

        public void SetSystemTournamentPicture()
        {
            _profilePicture.sprite = _systemTournamentPicture;
        }

        public void SetSystemChallengePicture()
        {
            _profilePicture.sprite = _systemChallengePicture;
        }

        public void StartExpirationTimer(int expiresInSecs)
        {
            // Stopping the previous countdown first keeps two coroutines from writing the text and
            // from raising GiftExpired twice.
            if (_expirationTimerRoutine != null)
            {
                StopCoroutine(_expirationTimerRoutine);
            }
            _expirationTimerRoutine = StartCoroutine(ExpirationCountdown(expiresInSecs));
        }

        public void SwitchToClaimView()
        {
            SetState(_claimButton);
        }

        public void SwitchToWaitingForClaimView()
        {
            SetState(_waitingForClaim);
        }

        public void SwitchToClaimedView()
        {
            StopExpirationTimer();
            SetState(_claimed);
        }

        public void SwitchToExpiredView()
        {
            StopExpirationTimer();
            SetState(_expired);
        }

        // Claim button click (UI event)
        public void OnClaimButtonClicked()
        {
            ClaimClicked.SafeInvoke();
        }

        private IEnumerator ExpirationCountdown(int expiresInSecs)
        {
            // Counts in whole seconds from the given value. Zero or a negative value skips the
            // loop and raises GiftExpired at once, without writing the text.
            float remaining = expiresInSecs;
            while (remaining > 0)
            {
                // For example, 3725 seconds shows as 01:02:05. TotalHours is cast rather than
                // using Hours, so a gift longer than a day shows 25:00:00 instead of wrapping to
                // 01:00:00.
                var time = TimeSpan.FromSeconds(Mathf.CeilToInt(remaining));
                _expirationTimer.text = string.Format("{0:D2}:{1:D2}:{2:D2}", (int)time.TotalHours, time.Minutes, time.Seconds);
                // WaitForSeconds uses scaled time, so the shown countdown follows Time.timeScale.
                yield return new WaitForSeconds(1f);
                remaining -= 1f;
            }

            // The field is cleared before the event is raised, so a handler that switches state or
            // starts a new timer finds no running countdown to stop.
            _expirationTimerRoutine = null;
            GiftExpired.SafeInvoke();
        }

        private void StopExpirationTimer()
        {
            if (_expirationTimerRoutine != null)
            {
                StopCoroutine(_expirationTimerRoutine);
                _expirationTimerRoutine = null;
            }
        }

        private void SetState(GameObject state)
        {
            _claimButton.SetActive(state == _claimButton);
            _waitingForClaim.SetActive(state == _waitingForClaim);
            _claimed.SetActive(state == _claimed);
            _expired.SetActive(state == _expired);
        }

        private ValuableVisuals GetVisuals(GiftValuableType valuable)
        {
            // Array.Find returns null when no entry matches, and each setter checks for that.
            return Array.Find(_valuablesVisuals, v => v.Valuable == valuable);
        }
    }
}
