/*
 * Runs one pickable egg of a pick-until-fail minigame. Reset returns the egg to its closed state
 * and starts a looping idle animation, which ends once the button is made non-interactable or the
 * egg pops. Clicked only reports the egg's index through EggClick, leaving disabling and popping
 * to the caller. PopupItem then either plays the pop transition, showing a fail character or a
 * coin prize, or, at game end, reveals the content through an animator trigger after a random
 * delay and tints the label. PlayFlyingCoinsAnimation sends coin prefabs along a trajectory after
 * a short delay.
 */
using System.Collections;
using System.Collections.Generic;
using JellyTools.Extensions;
using PirateKings.Assets.Scripts.Framework.Helpers.CashDisplay;
using PirateKings.Assets.Scripts.UI.Animations;
using PirateKings.Framework.Services;
using PirateKings.GameTypes.Cash;
using PirateKings.Utility;
using UnityEngine;
using UnityEngine.UI;

namespace PirateKings.Assets.Scripts.Framework.Views.Minigame.PopUntilFail
{
    public class PickUntilFailItemView : strange.extensions.mediation.impl.View
    {
        private const string PLAY_IDLE_ANIMATION_TRIGGER_NAME = "RandomIdle";
        private const string PLAY_EGG_BUNNY_REVEAL_TRIGGER_NAME = "EggBunnyReveal";
        private const string PLAY_EGG_COINS_REVEAL_TRIGGER_NAME = "EggCoinsReveal";
        /// <summary>
        /// The first idle trigger waits 2 to 5 seconds; later ones are spaced 5 to 10 seconds
        /// apart, rolled again on each loop.
        /// </summary>
        private const float MIN_IDLE_ANIMATION_SPAWN_DELAY = 2f;
        private const float MAX_IDLE_ANIMATION_SPAWN_DELAY = 5f;
        private const float MIN_IDLE_ANIMATION_INTERVAL = 5f;
        private const float MAX_IDLE_ANIMATION_INTERVAL = 10f;
        private const float PARTICLES_DELAY = 0.15f;
        private const float PLAY_FLYING_COINS_ANIMATION_DELAY = 0.3f;
        /// <summary>
        /// Each end-game reveal waits its own random delay in this range, so eggs revealed at the
        /// same moment appear up to 0.3 seconds apart.
        /// </summary>
        private const float MIN_REVEAL_TIME_AT_END_GAME = 0f;
        private const float MAX_REVEAL_TIME_AT_END_GAME = 0.3f;
        
        [Inject] public ICoroutineService CoroutineService { get; set; }

        /// <summary>
        /// Index reported by EggClick; set per item in the inspector.
        /// </summary>
        [SerializeField] private int _index;

        [Header("UI")]
        [SerializeField] private Button _itemButton;
        [SerializeField] private ParticleSystem _itemPopParticleEffect;
        [SerializeField] private Image _failPickCharacterImage;
        [SerializeField] private Image _coinsImage;
        [SerializeField] private Image _failPickFrontImage;
        [SerializeField] private Image _failPickBgImage;
        [SerializeField] private Image _revealedItemCashInsideImage;
        [SerializeField] private Image _revealedItemBunnyInsideImage;
        [SerializeField] private TMPro.TextMeshProUGUI _prizeAmount;

        [Header("Misc")]
        [SerializeField] private CashDisplayer _cashDisplayHelper;
        [SerializeField] private Animator _eggAnimator;
        [SerializeField] private RectTransform _flyfromTransform;
        [SerializeField] private RectTransform _flytoTransform;
        [SerializeField] private UiElementTrajectoryAnimator _trajectoryAnimator;
        
        [SerializeField, Header("Trajectory Params"), Range(0.1f, 2f)] private float _flyAnimationTime = 0.5f;
        [SerializeField, Range(1, 20)] private int _flyingCoinsAmount = 10;

        private readonly Color32 _labelTintedColor = new Color32(180, 182, 63, 255);

        private float _idleAnimationSpawnDelay;
        private float _idleAnimationInterval;
        private Coroutine _idleAnimationCoroutine;
        
        /// <summary>
        /// Clicked state is read from the button, so DisableButton is what marks the egg as picked
        /// and ends the idle loop.
        /// </summary>
        public bool WasClicked => !_itemButton.interactable;
        public UiElementTrajectoryAnimator TrajectoryAnimator => _trajectoryAnimator;
        
        public event System.Action<int> EggClick;
        
        protected void Awake()
        {
            base.Awake();
            // Rolled once per instance, so every Reset reuses the same initial idle delay.
            _idleAnimationSpawnDelay = Random.Range(MIN_IDLE_ANIMATION_SPAWN_DELAY, MAX_IDLE_ANIMATION_SPAWN_DELAY);
        }

        protected void OnDestroy()
        {
            StopCoroutine(_idleAnimationCoroutine);
            base.OnDestroy();
        }

        private IEnumerator PlayIdleAnimation()
        {
            yield return new WaitForSeconds(_idleAnimationSpawnDelay);
        
            // WasClicked is checked only after each wait, so disabling the button mid-wait ends
            // the loop at the next wake without another trigger.
            while (!WasClicked)
            {
                _eggAnimator.SetTrigger(PLAY_IDLE_ANIMATION_TRIGGER_NAME);
                _idleAnimationInterval = Random.Range(MIN_IDLE_ANIMATION_INTERVAL, MAX_IDLE_ANIMATION_INTERVAL);
                yield return new WaitForSeconds(_idleAnimationInterval);
            }
        }

        public void Reset()
        {
            _itemButton.interactable = true;
            _itemButton.image.enabled = true;
            // Every revealed state, including the cash display, is hidden so a reused egg shows
            // nothing left from a previous round.
            _cashDisplayHelper.gameObject.SetActive(false);
            _itemPopParticleEffect.Stop();
            _failPickCharacterImage.gameObject.SetActive(false);
            _coinsImage.gameObject.SetActive(false);
            _failPickFrontImage.gameObject.SetActive(false);
            _revealedItemCashInsideImage.gameObject.SetActive(false);
            _revealedItemBunnyInsideImage.gameObject.SetActive(false);

            DisplayPoppedItem(false);
            _idleAnimationCoroutine = StartCoroutine(PlayIdleAnimation());

        }

        public void PopupItem(bool shouldReveal, bool isFail, long cashValue)
        {
            // The end-game reveal runs on the injected coroutine service and the pop transition on
            // this component; Unity stops only the latter when this GameObject is disabled or
            // destroyed.
            if (shouldReveal) CoroutineService.StartCoroutine(RvealItemAtGameEnd(isFail, cashValue));
            else StartCoroutine(PlayEggPopTransition(isFail, cashValue));

            // Either path ends the idle loop, so idle triggers cannot fire over the pop or reveal
            // animation.
            if (_idleAnimationCoroutine != null) StopCoroutine(_idleAnimationCoroutine);
        }

        private IEnumerator RvealItemAtGameEnd(bool isFail, long cashValue)
        {
            yield return new WaitForSeconds(Random.Range(MIN_REVEAL_TIME_AT_END_GAME, MAX_REVEAL_TIME_AT_END_GAME));
            // A fail plays the bunny reveal and keeps the cash hidden; a success shows the cash
            // image, plays the coins reveal and shows the amount. DisplayCash runs in both cases,
            // onto a hidden display on a fail.
            _revealedItemCashInsideImage.gameObject.SetActive(!isFail);
            if (isFail) _eggAnimator.SetTrigger(PLAY_EGG_BUNNY_REVEAL_TRIGGER_NAME);
            else _eggAnimator.SetTrigger(PLAY_EGG_COINS_REVEAL_TRIGGER_NAME);
            _cashDisplayHelper.gameObject.SetActive(!isFail);
            _cashDisplayHelper.DisplayCash(cashValue);
            // Both outcomes drop the fail background and front and tint the prize label.
            _failPickBgImage.gameObject.SetActive(false);
            _failPickFrontImage.gameObject.SetActive(false);
            TintLabelColor();
        }

        public void TintLabelColor()
        {
            _prizeAmount.color = _labelTintedColor;
        }

        public void PlayFlyingCoinsAnimation()
        {
            CoroutineService.StartCoroutine(PlayFlyingCoinsAnimationWithDelay());
        }

        public void DisableButton()
        {
            _itemButton.interactable = false;
        }

        private IEnumerator PlayFlyingCoinsAnimationWithDelay()
        {
            yield return new WaitForSeconds(PLAY_FLYING_COINS_ANIMATION_DELAY);
            // Sends _flyingCoinsAmount coin prefabs from the fly-from to the fly-to transform,
            // spaced by _flyAnimationTime and destroyed on arrival; the 0.3 second wait above
            // delays the first one.
            PrefabTrajectoryAnimationRequest request = new PrefabTrajectoryAnimationRequest
            {
                DelayBetweenInstantiation = _flyAnimationTime,
                DestroyWhenTargetReached = true,
                FromPosition = _flyfromTransform.position,
                ToPosition = _flytoTransform.position,
                ParticlesAmount = _flyingCoinsAmount
            };
            
            _trajectoryAnimator.AnimateWithInstantiatePrefab(request);
        }

        /// <summary>
        /// True shows the fail background and front and hides the button's own image; false
        /// restores the button image and hides both.
        /// </summary>
        private void DisplayPoppedItem(bool isActive)
        {
            _failPickBgImage.gameObject.SetActive(isActive);
            _failPickFrontImage.gameObject.SetActive(isActive);
            _itemButton.image.enabled = !isActive;
        }

        private IEnumerator PlayEggPopTransition(bool isFail, long cashValue)
        {
            // Particles start at once; the content swap follows 0.15 seconds later.
            _itemPopParticleEffect.Play();

            yield return new WaitForSeconds(PARTICLES_DELAY);
            
            // A fail shows the character image; otherwise the coin image and the cash amount
            // appear.
            _failPickCharacterImage.gameObject.SetActive(isFail);
            _coinsImage.gameObject.SetActive(!isFail);
            _cashDisplayHelper.gameObject.SetActive(!isFail);
            _cashDisplayHelper.DisplayCash(cashValue);
            DisplayPoppedItem(true);
        }

        public void Clicked()
        {
            // Only raises the event; the button stays interactable until DisableButton, so
            // WasClicked stays false until then.
            EggClick.SafeInvoke(_index);
        }
    }
}
