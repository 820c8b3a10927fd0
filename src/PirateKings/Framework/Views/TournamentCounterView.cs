/*
 * Displays a tournament points counter that shows and hides through the visibility animator's
 * IsVisible parameter, which is also where its visible state is read. UpdateAssets applies sprites
 * from TournamentVisualData, and PlayPointsConsumed tweens the points text between two values with
 * a tick sound for each whole-number change. SetTournamentFinishedState swaps the points for an
 * ended label, starts the bar bouncing and shows the checkout container, while UpdateTimer
 * activates and fills the countdown text.
 */
using System;
using JellyTools.Extensions;
using PirateKings.Framework.DataTypes;
using PirateKings.Framework.Helpers;
using UnityEngine;
using UnityEngine.UI;

namespace PirateKings.Framework.Views
{
    public class TournamentCounterView : strange.extensions.mediation.impl.View
    {
        /// <summary>
        /// Shown in place of the points once the tournament finishes.
        /// </summary>
        private const string FINISHED_TEXT = "Ended";
        private const string IS_VISIBLE_ANIMATION_PARAM_NAME = "IsVisible";
        private const string BOUNCE_SKULL_TRIGGER_NAME = "bounce_skull";
        private const string BEGIN_BOUNCING_TRIGGER_NAME = "BeginBouncing";
        private const string STOP_BOUNCING_TRIGGER_NAME = "StopBouncing";

        [Header("Counter UI")]
        [SerializeField] private Image _counterBackground;
        [SerializeField] private Image _counterTimerBackground;
        [SerializeField] private Image _counterTimerEndedBackground;
        [SerializeField] private Image _counterPointsImage;

        [Header("Counter Content")]
        [SerializeField] private TMPro.TextMeshProUGUI _tournamentPointsText;
        [SerializeField] private Animator _visibilityAnimator;
        [SerializeField] private Animator _counterBarAnimator;
        [SerializeField, Range(0.1f, 3f)] private float _runningCounterTime = 0.5f;
        [SerializeField] private ValueToTween _runningTextTween;
        [SerializeField] private GameObject _timerGameObject;
        [SerializeField] private GameObject _checkoutContainer;
        [SerializeField] private TMPro.TextMeshProUGUI _timerText;
        [SerializeField] private CanvasGroup _rootCanvasGroup;

        /// <summary>
        /// Read from the animator parameter, so Show, Hide and click gating all follow whatever
        /// value the animator holds.
        /// </summary>
        public bool IsVisible => _visibilityAnimator.GetBool(IS_VISIBLE_ANIMATION_PARAM_NAME);
        private bool IsHidden => !IsVisible;

        private int _currentTournamentPoints;

        public event Action Click;
        
        protected override void Awake()
        {
            base.Awake();
            // Subscribed here and removed in OnDestroy, where a missing tween is skipped.
            _runningTextTween.OnValueChanged += OnValueTweenChanged;
        }

        protected override void OnDestroy()
        {
            if (_runningTextTween != null)
            {
                _runningTextTween.OnValueChanged -= OnValueTweenChanged;
            }
            
            base.OnDestroy();
        }

        public void UpdateAssets(TournamentVisualData tournamentVisualData)
        {
            // Null data is ignored and the current sprites stay.
            if (tournamentVisualData == null)
            {
                return;
            }

            _counterBackground.sprite = tournamentVisualData.CounterBackground;
            _counterTimerBackground.sprite = tournamentVisualData.CounterTimerBackground;
            _counterTimerEndedBackground.sprite = tournamentVisualData.CounterTimerBackground;
            _counterPointsImage.sprite = tournamentVisualData.PointsSmallSprite;
        }

        public void OnCounterClick()
        {
            // Clicks while hidden are dropped.
            if (IsHidden)
            {
                return;
            }

            Click.SafeInvoke();
        }
        
        public void SetInitialState(long points)
        {
            // Writes the text without updating _currentTournamentPoints, which changes only
            // through tween callbacks.
            _tournamentPointsText.text = points.ToString();
        }

        public void SetTournamentFinishedState()
        {
            _tournamentPointsText.text = FINISHED_TEXT;
            _counterBarAnimator.SetTrigger(BEGIN_BOUNCING_TRIGGER_NAME);
            _checkoutContainer.SetActive(true);
        }
        
        public void UpdateTimer(double remainingSeconds)
        {
            // Turned on by the first update that finds the timer object inactive.
            if (_timerGameObject != null && !_timerGameObject.activeInHierarchy)
            {
                _timerGameObject.SetActive(true);
            }

            // The cast truncates the seconds, so 89.6 is shown as 89.
            _timerText.text = TimersTimeDefaultFormatHelper.GetFormatedTime((int)remainingSeconds);
        }

        public void PlayPointsConsumed(int fromPoints, int toPoints)
        {
            // The text moves from fromPoints to toPoints over _runningCounterTime seconds along an
            // ease-out-circ curve.
            _runningTextTween.Play(fromPoints, toPoints, _runningCounterTime, Easing.EaseType.EaseOutCirc);
        }

        private void OnValueTweenChanged(float currentValue)
        {
            // Values are truncated, so a tween from 120 to 100 shows 119 as soon as it drops below
            // 120; whole numbers skipped between callbacks get no tick.
            var tournamentPoints = (int)currentValue;
            _tournamentPointsText.text = tournamentPoints.ToString();

            if (HasTournamentPointsValueChanged(tournamentPoints))
            {
                // A change here only plays the tick sound; no icon is bounced.
                JellySingletonHolder<AudioManager>.Instance.PlayFX(AudioManager.SoundFXType.ChristmasTournamentCounterTick);
            }
        }
        
        public void Show()
        {
            if (IsVisible)
            {
                return;
            }

            _visibilityAnimator.SetBool(IS_VISIBLE_ANIMATION_PARAM_NAME, true);
        }

        public void Hide()
        {
            if (IsHidden)
            {
                return;
            }

            _visibilityAnimator.SetBool(IS_VISIBLE_ANIMATION_PARAM_NAME, false);
        }

        public void BounceSkull()
        {
        }

        private bool HasTournamentPointsValueChanged(int currentValue)
        {
            // Compares with the stored value and then overwrites it, so each callback should call
            // this once.
            var hasChanged = _currentTournamentPoints != currentValue;
            _currentTournamentPoints = currentValue;
            return hasChanged;
        }

        public void SetInterractable(bool isInterractable)
        {
            _rootCanvasGroup.interactable = isInterractable;
        }
    }
}
