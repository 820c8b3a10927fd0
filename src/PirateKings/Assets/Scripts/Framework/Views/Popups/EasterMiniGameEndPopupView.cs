/*
 * Shows the result of a pick-until-fail mini game round and animates the won cash into the
 * player's balance. Init stores the starting balance and round data, writes every label with the
 * unmultiplied total, and fires one of two show triggers depending on the multiplier. The later
 * steps are public and not called from this class, so their order is set from outside: tweening
 * the equation total to the multiplied value, swapping the big total, flying coins and tweening
 * the top bar. Awake must run before Init, because Init uses the animator and the tween wrappers
 * built there.
 */
using System;
using JellyTools.Extensions;
using PirateKings.Assets.Scripts.UI.Animations;
using PirateKings.Assets.Scripts.Utils;
using PirateKings.Framework.DataTypes.MiniGames.PickUntilFail;
using TMPro;
using UnityEngine;
using UnityEngine.Serialization;

namespace PirateKings.Assets.Scripts.Framework.Views.Popups
{
    [RequireComponent(typeof(Animator))]
    public class EasterMiniGameEndPopupView : MonoBehaviour
    {
        public event Action ButtonClicked;

        public event Action PopupHidden;

        /// <summary>
        /// Used as a string.Format pattern around amounts that were already turned into grouped
        /// text with ToString("N0"), e.g. 1234567 becomes "1,234,567" under a culture that groups
        /// with commas.
        /// </summary>
        private const string CASH_FORMAT_STRING = "{0:n0}";
        /// <summary>
        /// Animator trigger names; they must match the trigger parameters on this object's Animator
        /// controller, or SetTrigger does nothing.
        /// </summary>
        private const string SHOW_WITH_MULTIPLIER = "ShowWithMultiplier";
        private const string SHOW_WITH_OUT_MULTIPLIER = "ShowWithOutMultiplier";
        private const string HIDE_ANIMATION_NAME = "Hide";

        [SerializeField]
        private RectTransform _flyfromTransform;
        [SerializeField]
        private RectTransform _flytoTransform;
        [SerializeField]
        private Transform _godRaysTransform;
        /// <summary>
        /// Degrees per second about the z axis, because RotateGodRays scales it by frame time; 90
        /// turns the rays a quarter turn each second.
        /// </summary>
        [SerializeField]
        private int _godRaysSpinSpeed;
        
        [SerializeField]
        private TextMeshProUGUI _totalWonBigText;
        [SerializeField]
        private TextMeshProUGUI _equationTotalText;
        [SerializeField]
        private TextMeshProUGUI _equationWonText;
        [SerializeField]
        private TextMeshProUGUI _equationMultiplierText;
        [SerializeField]
        private TextMeshProUGUI _topBarCashAmountText;
        
        [SerializeField]
        private UiElementTrajectoryAnimator _trajectoryAnimator;
        [SerializeField]
        private ValueToTween _topBarCashTweener;
        [SerializeField]
        private ValueToTween _equationTotalTweener;
        
        /// <summary>
        /// Seconds for the equation total to count up from the won amount to the multiplied amount.
        /// </summary>
        [SerializeField] [Range(0.1f, 10.0f)] private float _equationTotalTweenTime;
        /// <summary>
        /// Seconds for the top bar to count up from the starting balance to that balance plus the
        /// multiplied win.
        /// </summary>
        [SerializeField] [Range(0.1f, 10.0f)] private float _topBarCashTweenTime;
        /// <summary>
        /// Passed as the delay between spawning each flying coin, not as the length of the whole
        /// flight.
        /// </summary>
        [SerializeField] [Range(0.1f, 10.0f)] private float _flyAnimationTime;
        
        /// <summary>
        /// Number of coin prefabs that the trajectory animator spawns for one fly animation.
        /// </summary>
        [SerializeField] [Range(1, 20)] private int _flyingCoinsAmount;
        /// <summary>
        /// Each wrapper pairs a value tweener with a setter that rewrites one label for each value
        /// the tween produces.
        /// </summary>
        private TweenWrapper _equationTotalTweenWrapper;
        private TweenWrapper _topBarTweenWrapper;
        
        private Animator _animator;
        
        /// <summary>
        /// Set by Init; every later step reads its totals or multiplier, so those steps need Init
        /// to have run first.
        /// </summary>
        private MiniGamePickUntilFailData _popupData;
        /// <summary>
        /// Balance before this win, used as the top bar tween's start and added to the multiplied
        /// win for its end.
        /// </summary>
        private long _currentCashBalance;
        
        protected void Awake()
        {
            _equationTotalTweenWrapper = new TweenWrapper(_equationTotalTweener, SetEquationTotal);
            _topBarTweenWrapper = new TweenWrapper(_topBarCashTweener, SetTopBarCash);
            _animator = GetComponent<Animator>();
        }

        public void Init(long currentCashBalance, MiniGamePickUntilFailData data)
        {
            _currentCashBalance = currentCashBalance;
            _popupData = data;
            SetTexts();
            PlayAnimation();
        }
        
        public void Update()
        {
            RotateGodRays();
        }
        
        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public void PlayHideAnimation()
        {
            _animator.SetTrigger(HIDE_ANIMATION_NAME);
        }

        public void ClaimButtonClicked()
        {
            ButtonClicked.SafeInvoke();
            AudioManager.Instance.PlayFX(AudioManager.SoundFXType.UIClick);
        }
        
        private void PlayAnimation()
        {
            // A multiplier of 2 picks ShowWithMultiplier; a multiplier of 1, or any value below
            // it, picks ShowWithOutMultiplier.
            _animator.SetTrigger(
                _popupData.WheelBetMultiplier > 1 ? SHOW_WITH_MULTIPLIER : SHOW_WITH_OUT_MULTIPLIER);
        }

        private void SetTexts()
        {
            // The big total, the equation total and the equation's won value all start at the
            // unmultiplied total; only the first two change later, through
            // ChangeCurrentCashToTotalWon and RunWonAmountToWonWithMultiplier.
            var amount = string.Format(CASH_FORMAT_STRING, _popupData.TotalWonAmount.ToString("N0"));
            _totalWonBigText.text = amount;
            _equationTotalText.text = amount;
            _equationWonText.text = amount;
            _topBarCashAmountText.text = string.Format(CASH_FORMAT_STRING, _currentCashBalance.ToString("N0"));
            // e.g. a multiplier of 3 shows "x3".
            _equationMultiplierText.text = $"x{_popupData.WheelBetMultiplier}";
        }

        private void SetEquationTotal(long cashAmount)
        {
            var amount = string.Format(CASH_FORMAT_STRING, cashAmount.ToString("N0"));
            _equationTotalText.text = amount;
        }
        
        private void SetTopBarCash(long cashAmount)
        {
            var amount = string.Format(CASH_FORMAT_STRING, cashAmount.ToString("N0"));
            _topBarCashAmountText.text = amount;
        }

        private void RotateGodRays()
        {
            _godRaysTransform.Rotate(Vector3.forward * Time.deltaTime * _godRaysSpinSpeed);
        }

        public void RunWonAmountToWonWithMultiplier()
        {
            // Counts the equation total from TotalWonAmount to TotalWonAmountMultiplied, and
            // SetEquationTotal rewrites the label at each step.
            _equationTotalTweenWrapper.Play(_popupData.TotalWonAmount, _popupData.TotalWonAmountMultiplied, _equationTotalTweenTime);
            AudioManager.Instance.PlayFX(AudioManager.SoundFXType.EasterMiniGameCoinsMultiplied);
        }

        public void ChangeCurrentCashToTotalWon()
        {
            var amount = string.Format(CASH_FORMAT_STRING, _popupData.TotalWonAmountMultiplied.ToString("N0"));
            // Sets the big total to the multiplied amount at once, with no tween, so it shows the
            // value that the equation total counts up to.
            _totalWonBigText.text = amount;
        }

        public void MakeCoinsFlyToTopBar()
        {
            PlayFlyAnimation();
            AudioManager.Instance.PlayFX(AudioManager.SoundFXType.EasterMiniGameCoinsFlying);
        }

        public void UpdateTopBarAmountText()
        {
            // e.g. a balance of 10,000 and a multiplied win of 2,500 count the top bar from 10,000
            // to 12,500 through SetTopBarCash.
            _topBarTweenWrapper.Play(_currentCashBalance, _popupData.TotalWonAmountMultiplied + _currentCashBalance, _topBarCashTweenTime);

        }
        
        public void PopupHideAnimationFinished()
        {
            PopupHidden.SafeInvoke();
        }

        public void PlayShowSound()
        {
            AudioManager.Instance.PlayFX(AudioManager.SoundFXType.EasterMiniGameLeavesPopupAppears);
        }
        
        private void PlayFlyAnimation()
        {
            // Both positions are read when the request is built, so moving the transforms later
            // does not change coins already requested; each coin is removed when it reaches the
            // target.
            var request = new PrefabTrajectoryAnimationRequest
            {
                DelayBetweenInstantiation = _flyAnimationTime,
                DestroyWhenTargetReached = true,
                FromPosition = _flyfromTransform.position,
                ToPosition = _flytoTransform.position,
                ParticlesAmount = _flyingCoinsAmount
            };

            _trajectoryAnimator.AnimateWithInstantiatePrefab(request);
        }

        protected void OnDestroy()
        {
            _equationTotalTweenWrapper.UnregisterEvents();
        }
    }
}
