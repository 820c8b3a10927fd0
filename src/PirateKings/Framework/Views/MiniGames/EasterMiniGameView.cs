/*
 * Renders an egg-picking mini game. It forwards egg taps as indices, shows a multiplier badge,
 * plays life-lost and closing animations, and counts the total cash display up after each win. A
 * win is staged: ConsumeCashAnimation stores the old and new scores and launches flying coins from
 * the tapped egg. When an egg's trajectory animator first reaches its target, PlayPointsConsumed
 * tweens the displayed value between the stored scores. The egg and tween handlers are hooked in
 * Awake and released in OnDestroy in matching pairs.
 */
using JellyTools.Extensions;
using PirateKings.Assets.Scripts.Framework.Views.Minigame.PopUntilFail;
using strange.extensions.mediation.impl;
using System;
using TMPro;
using UnityEngine;

namespace PirateKings.Framework.Views.MiniGames
{
    public class EasterMiniGameView : View
    {
        private const string LIFE_LOST_TRIGGER_PREFIX_NAME = "Fail";
        private const string HIDE_RESULT_BAR_TRIGGER_NAME = "PopupEnd";

        public event Action<int> OnViewEggClick;

        [SerializeField]
        [Header("UI")]
        private TextMeshProUGUI _totalCashDisplay;
         
        [SerializeField]
        private TextMeshProUGUI _multiplierBadgeText;

        [SerializeField]
        private GameObject _multiplierBadge;

        [Header("Eggs")]
        [SerializeField]
        private PickUntilFailItemView[] _eggItemViews;

        [SerializeField]
        private ValueToTween _runningTextTween;

        [SerializeField]
        [Header("Misc")]
        private Animator _animator;

        /// <summary>
        /// Start and end of the next count-up. _currentScore is also overwritten with each tweened
        /// value while the count runs.
        /// </summary>
        private long _currentScore;
        private long _targetScore;

        [SerializeField]
        [Range(0.1f, 3f)]
        private float _runningCounterTime = 0.5f;

        protected override void Awake()
        {
            base.Awake();

            for (int i = 0; i < _eggItemViews.Length; i++)
            {
                _eggItemViews[i].EggClick += OnEggClick;
                _eggItemViews[i].TrajectoryAnimator.FirstTimeReachedTarget += PlayPointsConsumed;
            }
            _runningTextTween.OnValueChanged += OnValueTweenChanged;
        }

        protected override void OnDestroy()
        {
            for (int i = 0; i < _eggItemViews.Length; i++)
            {
                _eggItemViews[i].EggClick -= OnEggClick;
                _eggItemViews[i].TrajectoryAnimator.FirstTimeReachedTarget -= PlayPointsConsumed;
            }
            _runningTextTween.OnValueChanged -= OnValueTweenChanged;
            base.OnDestroy();
        }

        public void Set(int multiplier)
        {
            string multiplierText = string.Format("x{0}", multiplier.ToString());
            _multiplierBadgeText.text = multiplierText;
            // A multiplier of 1 or less hides the badge, though its text is still updated.
            _multiplierBadge.gameObject.SetActive(multiplier > 1);
        }

        public void ResetScore()
        {
            _totalCashDisplay.text = "0";
        }

        public void OnEggClick(int eggIndex)
        {
            OnViewEggClick.SafeInvoke(eggIndex);
        }

        public void PlayLifeLostAnimation(int index)
        {
            // The trigger name is built by appending the index, so index 2 fires the trigger
            // Fail2. The animator needs one such trigger for each index used.
            string triggerName = string.Format("{0}{1}", LIFE_LOST_TRIGGER_PREFIX_NAME, index.ToString());
            _animator.SetTrigger(triggerName);
        }

        public void HideBarAnimation()
        {
            _animator.SetTrigger(HIDE_RESULT_BAR_TRIGGER_NAME);
            AudioManager.Instance.PlayFX(AudioManager.SoundFXType.EasterMiniGameMonkeyBouncesBomb);
        }

        public void ConsumeCashAnimation(long currentScore, long targetScore, int eggIndex)
        {
            _currentScore = currentScore;
            _targetScore = targetScore;

            PlayFlyingCoinsAnimation(eggIndex);
        }

        private void PlayFlyingCoinsAnimation(int index)
        {
            AudioManager.Instance.PlayFX(AudioManager.SoundFXType.EasterMiniGameCoinsFlying);
            _eggItemViews[index].PlayFlyingCoinsAnimation();
        }

        private void PlayPointsConsumed()
        {
             // The count runs over _runningCounterTime with linear easing. It reads the stored
             // scores at the moment the coins land, so it uses whatever ConsumeCashAnimation
             // stored last.
             _runningTextTween.Play(_currentScore, _targetScore, _runningCounterTime, Easing.EaseType.Linear, 0f, false);
        }

        private void OnValueTweenChanged(float currentValue)
        {
            // Truncates the tween value, so 1234.9 shows as 1,234 under a culture that groups with
            // commas.
            long value = (long)currentValue;
            _totalCashDisplay.text = value.ToString("N0");

            HasScoreValueChanged(value);
        }

        private bool HasScoreValueChanged(long currentValue)
        {
            bool hasValueChanged = _currentScore != currentValue;
            _currentScore = currentValue;
            return hasValueChanged;
        }

        public PickUntilFailItemView[] EggItemViews
        {
            get
            {
                return _eggItemViews;
            }
        }
    }
}
