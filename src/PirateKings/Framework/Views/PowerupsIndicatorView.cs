using System;
using System.Collections;
using PirateKings.Framework.DataTypes.Powerups;
using UnityEngine;
using UnityEngine.UI;
using JellyTools.Extensions;
using strange.extensions.mediation.impl;

namespace PirateKings.Framework.Views
{
    public class PowerupsIndicatorView : View
    {
        [SerializeField]
        private Image _openStoreButtonImage;

        [SerializeField]
        private Image _switchPowerupOverlayImage;

        [SerializeField]
        private Sprite _defaultButtonSprite;

        [SerializeField]
        private Animator _overlayImageAnimator;

        [SerializeField]
        private CanvasGroup _activePowerupStopWatchCanvasGroup;

        [SerializeField]
        private StopWatch _activePowerupStopWatch;

        [SerializeField]
        private CanvasGroup _overlayPowerupStopWatchCanvasGroup;

        [SerializeField]
        private StopWatch _overlayPowerupStopWatch;

        [SerializeField]
        private Image _woodenBackgroundImage;

        [SerializeField]
        private CanvasGroup _canvasGroup;

        /// <summary>
        /// Seconds between SwitchPeriodOver events, used as the InvokeRepeating repeat rate.
        /// </summary>
        [SerializeField]
        private int _indicatorSwitchPeriod = 3;

        /// <summary>
        /// Length of the cross-fade in seconds; it divides elapsed time to form the curve input.
        /// </summary>
        [SerializeField]
        [Range(0.1f, 3)]
        private float _iconSwitchDuration = 1.0f;

        /// <summary>
        /// Both curves are evaluated at elapsed / duration, so their 0 to 1 range spans the fade.
        /// </summary>
        [SerializeField]
        private AnimationCurve _fadeInCurve;

        [SerializeField]
        private AnimationCurve _fadeOutCurve;

        /// <summary>
        /// Set to None by HideIndicator and to the shown type by both Display methods.
        /// </summary>
        private PowerupIconType _lastDisplayedPowerupIcon;
        private RectTransform _selfRectTransform;
        private float _viewInitialXPosition;
        private Coroutine _switchIconsCoroutine;

        public event Action SwitchPeriodOver;

        protected override void Awake()
        {
            base.Awake();
            _selfRectTransform = GetComponent<RectTransform>();
        }

        protected override void Start()
        {
            base.Start();
            // Read in Start, after Awake cached the RectTransform; InitialXPosition returns 0
            // until Start runs.
            _viewInitialXPosition = AnchoredPosition.x;
            // The first SwitchPeriodOver fires 0.1 seconds after Start, then once every period.
            ResetAndStartSwitchTimer(0.1f);
        }

        public void ResetAndStartSwitchTimer(float delay)
        {
            // Cancelling first stops repeated calls from stacking several repeating invokes; the
            // string must match the method name exactly.
            CancelInvoke("OnSwitchPowerupPeriod");
            InvokeRepeating("OnSwitchPowerupPeriod", delay, _indicatorSwitchPeriod);
        }

        private void CancelSwitchTimer()
        {
            CancelInvoke("OnSwitchPowerupPeriod");
        }      

        private void OnSwitchPowerupPeriod()
        {
            SwitchPeriodOver.SafeInvoke();
        }

        /// <summary>
        /// Sets the final state directly: the button is opaque, the overlay is transparent, and the
        /// overlay stopwatch is zeroed and hidden.
        /// </summary>
        public void DisplayPowerupImmediate(Sprite powerupIcon, PowerupIconType iconType, int remainingSeconds)
        {
            _lastDisplayedPowerupIcon = iconType;
            _openStoreButtonImage.sprite = powerupIcon;
            SetImageAlpha(_openStoreButtonImage,1);
            SetImageAlpha(_switchPowerupOverlayImage, 0);
            _activePowerupStopWatch.SetRemainingSeconds(remainingSeconds);
            _activePowerupStopWatchCanvasGroup.alpha = 1;
            _overlayPowerupStopWatch.SetRemainingSeconds(0);
            _overlayPowerupStopWatchCanvasGroup.alpha = 0;
        }

        /// <summary>
        /// Stops any running fade so two coroutines do not write the same alphas; the outgoing
        /// sprite is whatever the button shows right now.
        /// </summary>
        public void DisplayPowerupFadeIn(Sprite powerupIcon, PowerupIconType iconType, int prevRemainingSecconds, int nextRemainingSeconds)
        {
            if (_switchIconsCoroutine != null)
            {
                StopCoroutine(_switchIconsCoroutine);
            }
            _lastDisplayedPowerupIcon = iconType;
            _switchIconsCoroutine = StartCoroutine(SwitchPowerupIconsWithFadeIn(_openStoreButtonImage.sprite, powerupIcon, prevRemainingSecconds, nextRemainingSeconds, _iconSwitchDuration));
        }

        /// <summary>
        /// The first frame swaps layers at once: the old sprite moves to the opaque overlay, the
        /// new sprite goes on the transparent button, and the stopwatches swap; timing starts on
        /// the next frame.
        /// </summary>
        private IEnumerator SwitchPowerupIconsWithFadeIn(Sprite imageForFadeOut, Sprite imageForFadeIn, int prevRemainingSeconds, int nextRemainingSeconds, float switchDuration)
        {
            _switchPowerupOverlayImage.sprite = imageForFadeOut;
            SetImageAlpha(_switchPowerupOverlayImage, 1);
            _openStoreButtonImage.sprite = imageForFadeIn;
            SetImageAlpha(_openStoreButtonImage, 0);
            SwitchActiveTimerWithOverlay(prevRemainingSeconds, nextRemainingSeconds);
            yield return null;
           
            float timeFactor = 0;
            float initialTime = Time.time;
            // Do at least one iteration in order to setup alphas in case switchDuration is 0
            do
            {
                // With a duration of 1.0 and 0.25 seconds elapsed, the factor is 0.25; the loop
                // runs while the factor is at most 1, so its last pass evaluates the curves just
                // past 1.
                timeFactor = (Time.time - initialTime)/switchDuration;
                float fadeInAlpha = _fadeInCurve.Evaluate(timeFactor);
                float fadeOutAlpha = _fadeOutCurve.Evaluate(timeFactor);
                SetImageAlpha(_switchPowerupOverlayImage,fadeOutAlpha);
                _overlayPowerupStopWatchCanvasGroup.alpha = fadeOutAlpha;
                SetImageAlpha(_openStoreButtonImage,fadeInAlpha);
                _activePowerupStopWatchCanvasGroup.alpha = fadeInAlpha;
                yield return null;
            } 
            while (timeFactor <= 1);
        }

        private void SetImageAlpha(Image targetImage, float alpha)
        {
            // Color is a struct, so it is copied, changed and assigned back for the change to take
            // effect.
            var imageColor = targetImage.color;
            imageColor.a = alpha;
            targetImage.color = imageColor;
        }

        /// <summary>
        /// The overlay takes the outgoing time at full alpha and the active stopwatch takes the
        /// incoming time while hidden, ready to fade in.
        /// </summary>
        private void SwitchActiveTimerWithOverlay(int remainingSecondsForFadeout, int remainingSecondsForFadein)
        {
            _overlayPowerupStopWatch.SetRemainingSeconds(remainingSecondsForFadeout);
            _overlayPowerupStopWatchCanvasGroup.alpha = 1f;
            _activePowerupStopWatch.SetRemainingSeconds(remainingSecondsForFadein);
            _activePowerupStopWatchCanvasGroup.alpha = 0f;            
        }

        public void SetAnchoredPosition(Vector2 newAnchoredPosition)
        {
            _selfRectTransform.anchoredPosition = newAnchoredPosition;
        }

        /// <summary>
        /// Hides the images and stopwatches, but the switch timer keeps running, so
        /// SwitchPeriodOver still fires.
        /// </summary>
        public void HideIndicator()
        {
            _lastDisplayedPowerupIcon = PowerupIconType.None;
            _activePowerupStopWatch.enabled = false;
            _activePowerupStopWatchCanvasGroup.alpha = 0f;
            _overlayPowerupStopWatch.enabled = false;
            _overlayPowerupStopWatchCanvasGroup.alpha = 0f;
            _switchPowerupOverlayImage.gameObject.SetActive(false);
            _openStoreButtonImage.gameObject.SetActive(false);
            _woodenBackgroundImage.gameObject.SetActive(false);
        }

        /// <summary>
        /// The overlay object is reactivated but its stopwatch stays at alpha 0, and
        /// CurrentPowerupIcon stays None until a Display call sets it.
        /// </summary>
        public void ShowIndicator()
        {
            _switchPowerupOverlayImage.gameObject.SetActive(true);
            _activePowerupStopWatch.enabled = true;
            _activePowerupStopWatchCanvasGroup.alpha = 1f;
            _overlayPowerupStopWatch.enabled = true;
            _overlayPowerupStopWatchCanvasGroup.alpha = 0f;
            _openStoreButtonImage.gameObject.SetActive(true);
            _woodenBackgroundImage.gameObject.SetActive(true);
        }

        public Vector2 AnchoredPosition
        {
            get { return _selfRectTransform.anchoredPosition; }
        }

        public float InitialXPosition
        {
            get { return _viewInitialXPosition; }
        }

        public int IndicatorSwitchPeriod
        {
            get { return _indicatorSwitchPeriod; }
        }

        public PowerupIconType CurrentPowerupIcon
        {
            get { return _lastDisplayedPowerupIcon; }
        }

        public Sprite DefaultButtonSprite
        {
            get { return _defaultButtonSprite; }
        }
    }
}
