/*
 * Holds the gift screen's cash, spins, slot coins and shields balances and writes them to text
 * fields. Cash, spins and slot coins count up over one second in a coroutine per claim, and each
 * claim's final add is queued in _pendingClaimsDone. ImmediateStop, also run by
 * InitializeStatusBar, finishes any queued claim at once, so the stored balance always ends up
 * including every claim started. Every claim ends by raising ClaimAnimationEnded with its resource
 * type.
 */
using System;
using System.Collections;
using JellyTools.Extensions;
using PirateKings.Framework.DataTypes.Store;
using TMPro;
using UnityEngine;

namespace PirateKings.Framework.Views
{
    /// <summary>
    /// The player's resources bar of the gift screen (cash, spins, slot coins, shields): shows the balances and
    /// counts a claimed amount up into them, reporting the end of each claim animation.
    /// </summary>
    public class PlayerStatusBar : MonoBehaviour
    {
        private const float CLAIM_ANIMATION_SECONDS = 1f;
        private const string IMPOSSIBLE_TO_CLAIM_SHIELD_TRIGGER = "ImpossibleToClaim";
        private const string SHIELD_CLAIMED_TRIGGER = "Claimed";

        [SerializeField] private TextMeshProUGUI _cashText;
        [SerializeField] private TextMeshProUGUI _spinsText;
        [SerializeField] private TextMeshProUGUI _slotCoinsText;
        [SerializeField] private TextMeshProUGUI _shieldsText;
        [SerializeField] private Animator _shieldAnimator;

        private long _cash;
        private int _spins;
        private int _slotCoins;
        private int _shields;
        /// <summary>
        /// The default of -1 means the shields show as a bare count until InitializeStatusBar sets
        /// a capacity.
        /// </summary>
        private int _shieldsCapacity = -1;

        private Coroutine _cashAnimation;
        private Coroutine _spinsAnimation;
        private Coroutine _dailyCoinAnimation;
        /// <summary>
        /// A multicast of the done callbacks of claims still counting; CountUp adds and removes its
        /// own.
        /// </summary>
        private Action _pendingClaimsDone;

        public event Action<PlayerResourceType> ClaimAnimationEnded;

        public bool IsPlayingCashAnimation { get { return _cashAnimation != null; } }
        public bool IsPlayingSpinsAanimation { get { return _spinsAnimation != null; } }
        public bool IsPlayingDailyCoinAnimation { get { return _dailyCoinAnimation != null; } }

        // shieldsCapacity: the shields shown as "n/capacity"; -1 shows the count only
        public void InitializeStatusBar(long cash, int spins, int slotCoins, int shields, int shieldsCapacity)
        {
            // Any claim still running is finished first: its amount is added and its event raised,
            // then the fields below overwrite the balances.
            ImmediateStop();
            _cash = cash;
            _spins = spins;
            _slotCoins = slotCoins;
            _shields = shields;
            _shieldsCapacity = shieldsCapacity;
            UpdateTexts();
        }

        public void PlayCashClaimed(long amount)
        {
            // The count starts from the stored balance; the stored value grows only when the done
            // callback runs at the end of the animation.
            _cashAnimation = StartCoroutine(CountUp(_cash, amount, value => _cashText.text = value.ToString(), () =>
            {
                _cash += amount;
                _cashAnimation = null;
                ClaimAnimationEnded.SafeInvoke(PlayerResourceType.Cash);
            }));
        }

        public void PlaySpinsClaimed(int amount)
        {
            _spinsAnimation = StartCoroutine(CountUp(_spins, amount, value => _spinsText.text = value.ToString(), () =>
            {
                _spins += amount;
                _spinsAnimation = null;
                ClaimAnimationEnded.SafeInvoke(PlayerResourceType.Spins);
            }));
        }

        public void PlayDailyCoinClaimed(int amount)
        {
            _dailyCoinAnimation = StartCoroutine(CountUp(_slotCoins, amount, value => _slotCoinsText.text = value.ToString(), () =>
            {
                _slotCoins += amount;
                _dailyCoinAnimation = null;
                ClaimAnimationEnded.SafeInvoke(PlayerResourceType.SlotMachineCoin);
            }));
        }

        public void ShowShieldClaimed(int amount, Action onShown = null)
        {
            // Shields change at once, with no count-up. The onShown callback runs before the
            // event.
            _shields += amount;
            UpdateTexts();
            _shieldAnimator.SetTrigger(SHIELD_CLAIMED_TRIGGER);
            onShown.SafeInvoke();
            ClaimAnimationEnded.SafeInvoke(PlayerResourceType.Shield);
        }

        public void PlayImpossibleToClaimShieldAnimation()
        {
            _shieldAnimator.SetTrigger(IMPOSSIBLE_TO_CLAIM_SHIELD_TRIGGER);
        }

        // Stops the running claim animations; the balances show their final values
        public void ImmediateStop()
        {
            // Stopping the coroutines skips their final lines, so the queued done callbacks are
            // run below in their place, in the order they were added.
            StopAllCoroutines();
            _cashAnimation = null;
            _spinsAnimation = null;
            _dailyCoinAnimation = null;
            Action pending = _pendingClaimsDone;
            // Cleared before invoking, so a callback that starts a new claim does not get run in
            // the same pass.
            _pendingClaimsDone = null;
            pending.SafeInvoke();
            UpdateTexts();
        }

        public void ResetAnimatedTextLayerOrder()
        {
            // Rewrites every balance text from the stored values.
            UpdateTexts();
        }

        private IEnumerator CountUp(long from, long amount, Action<long> show, Action done)
        {
            _pendingClaimsDone += done;
            float elapsed = 0f;
            while (elapsed < CLAIM_ANIMATION_SECONDS)
            {
                elapsed += Time.deltaTime;
                // Scaling casts toward zero. For from 100 and amount 50, half a second shows 125;
                // for amount 7 at half time, 3.5 becomes 3.
                show(from + (long)(amount * Mathf.Clamp01(elapsed / CLAIM_ANIMATION_SECONDS)));
                yield return null;
            }
            // The exact final value is written even if the last frame's fraction fell short.
            show(from + amount);
            // Removed before done runs, so a later ImmediateStop does not add this amount a second
            // time.
            _pendingClaimsDone -= done;
            done();
        }

        private void UpdateTexts()
        {
            _cashText.text = _cash.ToString();
            _spinsText.text = _spins.ToString();
            _slotCoinsText.text = _slotCoins.ToString();
            // With a capacity of 5 and 3 shields the text is "3/5"; with a capacity below zero it
            // is "3".
            _shieldsText.text = _shieldsCapacity < 0 ? _shields.ToString() : string.Format("{0}/{1}", _shields, _shieldsCapacity);
        }
    }
}
