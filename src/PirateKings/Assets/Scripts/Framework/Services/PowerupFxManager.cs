/*
 * Drives the visual effects for powerups: a bottle flight when a powerup is bought in the store,
 * the wheel center-piece and spin-bar changes while a powerup runs, and the particles and text
 * shown when it pays out or stops. A store purchase instantiates a bottle model and fires its
 * animator. Completion events from the shared animation bus then move it to screen center through
 * a tween. That leads to PlayPowerupStartedFx and, on the wheel leg, to a bottle-break particle
 * burst. Store callbacks, the current bottle, its powerup type and its center position are kept in
 * fields, so one purchase effect is tracked at a time. ListenToWheelSpinSignal must run before any
 * purchase effect, because it builds the type-to-model lookup.
 */
using System;
using System.Collections.Generic;
using PirateKings.Assets.Scripts.Framework.Audio;
using PirateKings.Assets.Scripts.Framework.DataTypes.Powerups;
using PirateKings.Assets.Scripts.Game.AnimationBehaviours.Powerups;
using PirateKings.Assets.Scripts.Game.Powerups;
using PirateKings.Assets.Scripts.Game.Wheel;
using PirateKings.Framework.Behaviours;
using PirateKings.Framework.Services;
using PirateKings.Framework.Signals.Gameplay.Wheel;
using TMPro;
using UnityEngine;
using System.Collections;
using JellyTools;
using JellyTools.Extensions;
using PirateKings.Assets.Scripts.Framework.DataTypes.Powerups.ConcretePowerups;

namespace PirateKings.Assets.Scripts.Framework.Services
{
    public class PowerupFxManager : MonoBehaviour
    {
        /// <summary>
        /// Animator trigger fired by PlayFastMinersPurchaseAnimation. Its end is reported back
        /// through PickAxeAnimationEndedBehavior.
        /// </summary>
        private const string PLAY_PICK_AXE_ANIMATION_TRIGGER_NAME = "play_pick_axe_animation";
        /// <summary>
        /// Passed as the second argument of every SpinBar.SetNewTimeToPlay call, next to
        /// _spinsCapBarSpeed.
        /// </summary>
        private const float SPINS_CAP_BAR_MOVEMENT_SPEED = 2f;
        private const int WHEEL_CAMPAIGN_MULTIPLIER = 2;
        
        [Inject] public WheelSpinEndSignal SpinEndSignal { get; set; }
        [Inject] public IPowerupManager PowerupManager { get; set; }
        
        [Header("Cash Multiplier")]
        [SerializeField] private Transform _fxUiCanvas;
        [SerializeField] private Animator _wheelCenterPieceAnimator;
        [SerializeField] private GameObject _cashMultiplierTextPrefab;
        
        [SerializeField] private GameObject _fasterSpinRegenerationParticles;
        [SerializeField] private ParticleSystem _magentaBottleBreakParticles;
        [SerializeField] private ParticleSystem _orangeBottleBreakParticles;
        [SerializeField] private ParticleSystem _yellowBottleBreakParticles;
        [SerializeField] private ParticleSystem _blackBottleBreakParticles;
        
        [Header("Double Hit")]
        [Space(10)]
        [SerializeField] private GameObject _doubleHitPowerupCannonIndicator;

        [Space(10)]
        [SerializeField] private PowerupTypeToModel[] _powerupTypeToModel; 
        /// <summary>
        /// Camera whose viewport center gives the bottle's target point in
        /// PlayStorePowerupPurchasedFx.
        /// </summary>
        [SerializeField] private Camera FXCamera;

        [Range(0.5f, 2f)]
        [SerializeField] private float _spinsCapBarSpeed = 1.5f;

        [SerializeField] private Animator _pickAxeAnimationController;

        /// <summary>
        /// Built once in InitalizeModels. Indexing it with a type that has no entry throws
        /// KeyNotFoundException.
        /// </summary>
        private IDictionary<PowerupType, GameObject> _modelsData;
        /// <summary>
        /// The bottle currently in flight. It is replaced on each purchase and destroyed when the
        /// GoToWheel state completes.
        /// </summary>
        private GameObject _powerupModel;
        private System.Action _onFxComplete;
        private System.Action _onReachedCenter;
        private Vector3 _startPosition;
        /// <summary>
        /// Default is Vector3.zero until the first store purchase sets it. PlayBonusCashReceived
        /// reads it too, so the cash text spawns at the last computed center.
        /// </summary>
        private Vector3 _centerScreenPos;
        private System.Action _pickAxeAnimationEndedCallback;
        /// <summary>
        /// Type of the last purchased bottle, read later by PlayBottleBreak to choose a particle
        /// color.
        /// </summary>
        private PowerupType _powerupType;

        /// <summary>
        /// Removing the handler before adding it keeps at most one subscription, even if this runs
        /// more than once. A missing animator or behaviour makes it a no-op.
        /// </summary>
        private void SubscribeToPickAxeAnimationEvents()
        {
            if (_pickAxeAnimationController == null)
            {
                return;
            }

            var animationEndedBehaviour = _pickAxeAnimationController.GetBehaviour<PickAxeAnimationEndedBehavior>();
            if (animationEndedBehaviour != null)
            {
                animationEndedBehaviour.PickAxeAnimationEnded -= OnPickAxeAnimationEnded;
                animationEndedBehaviour.PickAxeAnimationEnded += OnPickAxeAnimationEnded;
            }
        }

        private void UnsubscribeFromPickAxeAnimationEvents()
        {
            if (_pickAxeAnimationController == null)
            {
                return;
            }
            
            var animationEndedBehaviour = _pickAxeAnimationController.GetBehaviour<PickAxeAnimationEndedBehavior>();
            if (animationEndedBehaviour != null)
            {
                animationEndedBehaviour.PickAxeAnimationEnded -= OnPickAxeAnimationEnded;
            }
        }

        /// <summary>
        /// While SpinRegeneration is active, the regeneration particles are hidden when the camera
        /// leaves the Wheel state. OnCameraTransitionEnd turns them back on when it returns there.
        /// </summary>
        private void OnCameraTransitionStart(TransitionManager.TransitionState startState, TransitionManager.TransitionState endState)
        {
            var isSpinRegenerationPowerupActive = PowerupManager.IsPowerupActive(PowerupType.SpinRegeneration);
            var turnOffAndOnWheelSpinPowerup = isSpinRegenerationPowerupActive && startState == TransitionManager.TransitionState.Wheel;
            if (turnOffAndOnWheelSpinPowerup)
            {
                SetSpinRegenerationEffect(false);
            }
        }

        private void OnCameraTransitionEnd(TransitionManager.TransitionState endState)
        {
            var isSpinRegenerationPowerupActive = PowerupManager.IsPowerupActive(PowerupType.SpinRegeneration);
            var turnOffAndOnWheelSpinPowerup = isSpinRegenerationPowerupActive && endState == TransitionManager.TransitionState.Wheel;
            if (turnOffAndOnWheelSpinPowerup)
            {
                SetSpinRegenerationEffect(true);
            }
        }

        /// <summary>
        /// The callback is cleared after it runs, so each pick-axe trigger reports to its caller at
        /// most once.
        /// </summary>
        private void OnPickAxeAnimationEnded()
        {
            _pickAxeAnimationEndedCallback.SafeInvoke();
            _pickAxeAnimationEndedCallback = null;
        }

        /// <summary>
        /// Reacts to bottle animator states reported on the global animation bus. Prep hands off to
        /// the tween toward screen center. GoToWheel ends the purchase: the bottle is destroyed,
        /// the store completion callback fires once, and the break particles start.
        /// </summary>
        private void OnPowerupAnimationStateCompleted(PowerupBottleAnimationState state)
        {
            switch (state)
            {
                case PowerupBottleAnimationState.GoToWheel:
                    Destroy(_powerupModel);
                    _onFxComplete.SafeInvoke();
                    _onFxComplete = null;
                    StartCoroutine(PlayBottleBreak());
                    break;
                case PowerupBottleAnimationState.Prep:
                    TweenPowerupBottleToCenter();
                    break;
            }
        }

        /// <summary>
        /// Chooses a particle color from _powerupType. MinersSpeed and any other unlisted type get
        /// no particles. The instance is parented to the wheel center piece with worldPositionStays
        /// false, so the prefab's own local offsets apply relative to that piece. It is destroyed
        /// after one duration of the system.
        /// </summary>
        private IEnumerator PlayBottleBreak()
        {
            ParticleSystem particleSystemPrefab = null;
            switch (_powerupType)
            {
                case PowerupType.CashMultiplier:
                    particleSystemPrefab = _yellowBottleBreakParticles;
                    break;
                case PowerupType.SpinCap:
                    particleSystemPrefab = _magentaBottleBreakParticles;
                    break;
                case PowerupType.SpinRegeneration:
                    particleSystemPrefab = _orangeBottleBreakParticles;
                    break;
                case PowerupType.DoubleHit:
                    particleSystemPrefab = _blackBottleBreakParticles;
                    break;
            }

            if (particleSystemPrefab != null)
            {
                ParticleSystem particleSystemInstance = Instantiate(particleSystemPrefab);
                particleSystemInstance.transform.SetParent(_wheelCenterPieceAnimator.transform, false);
                particleSystemInstance.Play();
                
                yield return new WaitForSeconds(particleSystemInstance.duration);
                
                Destroy(particleSystemInstance.gameObject);  
            }  
        }

        /// <summary>
        /// On duplicate types the first entry in the inspector array wins, and later ones are
        /// skipped instead of throwing.
        /// </summary>
        private void InitalizeModels()
        {
            _modelsData = new Dictionary<PowerupType, GameObject>();
            foreach (var data in _powerupTypeToModel)
            {
                if (!_modelsData.ContainsKey(data.Type))
                {
                    _modelsData.Add(data.Type, data.Model);
                }
            }
        }

        /// <summary>
        /// Runs after injection, so SpinEndSignal and PowerupManager are set by then. It also fills
        /// _modelsData, which PlayStorePowerupPurchasedFx depends on.
        /// </summary>
        [PostConstruct]
        public void ListenToWheelSpinSignal()
        {
            InitalizeModels();
            JellyServiceLocator.AnimationsEventBus.PowerupAnimationStateCompleted += OnPowerupAnimationStateCompleted;
            SpinEndSignal.AddListener(OnWheelSpinEnd);
        }

        /// <summary>
        /// Only cash segments can show a multiplier. A missing or inactive CashMultiplierPowerup
        /// shows nothing.
        /// </summary>
        private void OnWheelSpinEnd(WheelSegmentEconomy economy)
        {
            if (economy.EconomyType != WheelEconomyType.Cash)
            {
                return;
            }

            var cashMultiplierPowerup = PowerupManager.GetPowerupImmediate<CashMultiplierPowerup>(PowerupType.CashMultiplier);
            bool cashPowerupActive = cashMultiplierPowerup != null && cashMultiplierPowerup.IsActive;
            if (cashPowerupActive)
            {
                PlayBonusCashReceived(cashMultiplierPowerup.Multiplier);
            }
        }

        /// <summary>
        /// SetParent with worldPositionStays false keeps the spawn coordinates as local coordinates
        /// under the canvas. The multiplier is appended to the prefab's existing text, so a
        /// multiplier of 3 adds "3" at its end.
        /// </summary>
        public void PlayBonusCashReceived(int multiplier)
        {
            var textUp = Instantiate(_cashMultiplierTextPrefab, _centerScreenPos, Quaternion.identity);
            textUp.transform.SetParent(_fxUiCanvas, false);
            
            // The text component is taken from the prefab's children, so the prefab must contain
            // one.
            TextMeshProUGUI textMeshProUGUI = textUp.GetComponentInChildren<TextMeshProUGUI>();
            textMeshProUGUI.text += multiplier;
        }

        /// <summary>
        /// A second call before the animation ends replaces the earlier callback, and only the
        /// newest one runs.
        /// </summary>
        public void PlayFastMinersPurchaseAnimation(System.Action animationEndCallback)
        {
            _pickAxeAnimationEndedCallback = animationEndCallback;
            _pickAxeAnimationController.SetTrigger(PLAY_PICK_AXE_ANIMATION_TRIGGER_NAME);
        }

        /// <summary>
        /// Stores both callbacks and the type in fields for the later animation-bus and tween
        /// events. A new call before the previous bottle finishes overwrites them.
        /// </summary>
        public void PlayStorePowerupPurchasedFx(GameObject powerupIcon, PowerupType powerupType, System.Action onReachedCenter, System.Action onFxComplete)
        {
            _onFxComplete = onFxComplete;
            _onReachedCenter = onReachedCenter;
            _powerupType = powerupType;
            var _powerupModelPrefab = _modelsData[powerupType];
            // Half the bottle mesh's depth along world z.
            var offest = _powerupModelPrefab.GetComponentInChildren<MeshRenderer>().bounds.extents.z;

            _startPosition = powerupIcon.transform.position;
            // The start point is pulled back along z by that half-depth. For an icon at (1, 2, 10)
            // and an extent of 0.5, the bottle starts at (1, 2, 9.5).
            _startPosition -= new Vector3(0, 0, offest);
            var distanceFromCamera = Vector3.Distance(FXCamera.transform.position, _startPosition);
            // The target is the viewport center at the same distance from the camera as the start
            // point, so the bottle moves across the screen without changing its depth from the
            // camera.
            _centerScreenPos = FXCamera.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, distanceFromCamera));

            _powerupModel = Instantiate(_powerupModelPrefab, _startPosition, Quaternion.identity);
            var animator = _powerupModel.GetComponentInChildren<Animator>();
            // Starts the bottle animator. Its state completions come back through
            // OnPowerupAnimationStateCompleted.
            animator.SetTrigger("GoToWheel");
            JellySingletonHolder<AudioManager, AudioManager>.Instance.PlayFX(AudioManager.SoundFXType.BottleJump, false, 0.55f, 1f);
        }

        /// <summary>
        /// The model prefab must carry a Vector3Tween on its root object. The tween runs between
        /// the two positions computed at purchase time.
        /// </summary>
        private void TweenPowerupBottleToCenter()
        {
            var tween = _powerupModel.GetComponent<Smackware.TWeener.Vector3Tween>();
            tween.From = _startPosition;
            tween.To = _centerScreenPos;
            var promise = tween.Play(-1f, Smackware.TWeener.EasingType.None, null);
            promise.WhenSuccess(OnBottleAnimationReachedCenter);
        }

        /// <summary>
        /// Fires the store's reached-center callback once, then starts the persistent powerup
        /// effect in its animated form.
        /// </summary>
        private void OnBottleAnimationReachedCenter()
        {
            _onReachedCenter.SafeInvoke();
            _onReachedCenter = null;

            PlayPowerupStartedFx(_powerupType, true);
        }

        /// <summary>
        /// animate is true when the effect follows a purchase flight. When it is false, the effect
        /// is shown at once with no transition. MinersSpeed has no persistent effect here. Unknown
        /// types are only logged.
        /// </summary>
        public void PlayPowerupStartedFx(PowerupType powerupType, bool animate)
        {
            switch (powerupType)
            {
                case PowerupType.CashMultiplier:
                    if (!animate)
                    {
                        // Without animation, the center piece jumps straight into its active state
                        // instead of transitioning into it through IsVisible.
                        _wheelCenterPieceAnimator.Play("Powerup Active");
                    }
                    _wheelCenterPieceAnimator.SetBool("IsVisible", true);
                    break;
                case PowerupType.MinersSpeed:
                    break;
                case PowerupType.SpinCap:
                    TurnOnSpinsCapPowerup(animate);
                    break;
                case PowerupType.SpinRegeneration:
                    SetSpinRegenerationEffect(true);
                    break;
                case PowerupType.DoubleHit:
                    SetDoubleHitEffect(true);
                    break;
                default:
                    Debugger.Log($"Trying to play invalid PowerType: {powerupType}", Debugger.LogLevelType.Error);
                    break;
            }
        }

        private void SetDoubleHitEffect(bool isOn)
        {
            _doubleHitPowerupCannonIndicator.SetActive(isOn);
        }

        private void SetSpinRegenerationEffect(bool isOn)
        {
            _fasterSpinRegenerationParticles.SetActive(isOn);
        }

        /// <summary>
        /// Reads the cap from the live SpinCapPowerup. If that powerup is missing, it logs and
        /// leaves the bar unchanged.
        /// </summary>
        private void TurnOnSpinsCapPowerup(bool animate)
        {
            SpinCapPowerup spinsCapPowerup = PowerupManager.GetPowerupImmediate<SpinCapPowerup>(PowerupType.SpinCap);
            if (spinsCapPowerup == null)
            {
                Debugger.Log($"tried to turn on spins cap powerup, but failed to get it -> powerup == null", Debugger.LogLevelType.Error);
                return;
            }
            
            var spinBar = JellySingletonHolder<SpinBar, SpinBar>.Instance;
           
            // The animated path plays the bar's exit effect first. Texture, capacity and fill are
            // swapped inside its completion, and the previous timing is restored afterwards. The
            // non-animated path swaps everything at once.
            if (animate)
            {
                spinBar.SetNewTimeToPlay(_spinsCapBarSpeed, SPINS_CAP_BAR_MOVEMENT_SPEED);
                spinBar.PlaySpinBarExitEffect(() =>
                {
                    spinBar.SwitchToSpinsCapTexture();
                    spinBar.SetPowerupCapacity(spinsCapPowerup.Cap);
                    spinBar.SetNewTimeToPlay(_spinsCapBarSpeed, SPINS_CAP_BAR_MOVEMENT_SPEED);
                    // The bar is refilled with the current spin count from GameManager, measured
                    // against the new capacity.
                    spinBar.UpdateSpinsBarVisual(JellySingletonHolder<GameManager, GameManager>.Instance.Spins, true);
                    spinBar.ReturnOldTimeToPlay();
                });
            }
            else
            {
                spinBar.SwitchToSpinsCapTexture();
                spinBar.SetPowerupCapacity(spinsCapPowerup.Cap);
                spinBar.UpdateSpinsBarVisual(JellySingletonHolder<GameManager, GameManager>.Instance.Spins, true);
            }
        }

        /// <summary>
        /// Always animated: it undoes TurnOnSpinsCapPowerup inside the exit effect's completion by
        /// restoring the regular texture and capacity.
        /// </summary>
        private void TurnOffSpinsCapPowerup()
        {
            var spinBar = JellySingletonHolder<SpinBar, SpinBar>.Instance;
            spinBar.SetNewTimeToPlay(_spinsCapBarSpeed, SPINS_CAP_BAR_MOVEMENT_SPEED);
            spinBar.PlaySpinBarExitEffect(() =>
            {
                spinBar.SwitchToRegularTexture();
                spinBar.ResetPowerupCapacity();
                spinBar.SetNewTimeToPlay(_spinsCapBarSpeed, SPINS_CAP_BAR_MOVEMENT_SPEED);
                spinBar.UpdateSpinsBarVisual(JellySingletonHolder<GameManager, GameManager>.Instance.Spins, true);
                spinBar.ReturnOldTimeToPlay();
            });
        }

        /// <summary>
        /// Mirror of PlayPowerupStartedFx. Each type hides what its start case showed, and unknown
        /// types are only logged.
        /// </summary>
        public void PlayPowerupStoppedFx(PowerupType powerupType)
        {
            switch (powerupType)
            {
                case PowerupType.CashMultiplier:
                    _wheelCenterPieceAnimator.SetBool("IsVisible", false);
                    break;
                case PowerupType.MinersSpeed:
                    break;
                case PowerupType.SpinCap:
                    TurnOffSpinsCapPowerup();
                    break;
                case PowerupType.SpinRegeneration:
                    SetSpinRegenerationEffect(false);
                    break;
                case PowerupType.DoubleHit:
                    SetDoubleHitEffect(false);
                    break;
                default:
                    Debugger.Log($"Trying to stop invalid PowerType: {powerupType}", Debugger.LogLevelType.Error);
                    break;
            }
        }

        private void OnWheelSwitchAnimationStarted()
        {
            SetSpinRegenerationEffect(false);
        }
        
        /// <summary>
        /// After a wheel switch, the particles follow the powerup's actual state rather than simply
        /// coming back on.
        /// </summary>
        private void OnWheelSwitchAnimationEnded()
        {
            var isSpinRegenerationPowerupActive = PowerupManager.IsPowerupActive(PowerupType.SpinRegeneration);
            SetSpinRegenerationEffect(isSpinRegenerationPowerupActive);
        }
        
        /// <summary>
        /// Removing a handler that was never added to a C# event does nothing, so every bus handler
        /// is detached without checks. The pick-axe handler is removed only when a MinersSpeed
        /// powerup exists.
        /// </summary>
        protected void OnDestroy()
        {
            JellyServiceLocator.AnimationsEventBus.PowerupAnimationStateCompleted -= OnPowerupAnimationStateCompleted;
            JellyServiceLocator.AnimationsEventBus.WheelSwitchAnimationStarted -= OnWheelSwitchAnimationStarted;
            JellyServiceLocator.AnimationsEventBus.WheelSwitchAnimationEnded -= OnWheelSwitchAnimationEnded;
            JellyServiceLocator.GameplayEventBus.CameraTransitionStart -= OnCameraTransitionStart;
            JellyServiceLocator.GameplayEventBus.CameraTransitionEnd -= OnCameraTransitionEnd;
            if ((PowerupManager != null) && PowerupManager.IsPowerupExists(PowerupType.MinersSpeed))
            {
                UnsubscribeFromPickAxeAnimationEvents();
            }

            // SpinEndSignal may be unset if injection never happened on this object.
            if (SpinEndSignal == null) return;
            SpinEndSignal.RemoveListener(OnWheelSpinEnd);
        }
    }
}
