/*
 * Shows powerup effects on the spin bar and wheel, but only when the login response has powerups
 * enabled; otherwise the component removes itself in Awake. Start asks the powerup manager for its
 * powerup list and switches on each one already active, without animation. It then subscribes to
 * the manager's activation and stop events and to camera transition events. Activation events
 * fetch the powerup by type and switch its effect on with animation, and stop events switch it off
 * by type. Spin-regeneration particles are also hidden and shown as the camera leaves and returns
 * to the wheel, and OnDestroy drops the subscriptions.
 */
namespace PirateKings.Framework.Services
{
    #region usings

    using System;
    using System.Collections.Generic;
    using PirateKings.Assets.Scripts.Framework.Abstract;
    using JellyTools;
    using JellyTools.Extensions;
    using PirateKings.Assets.Scripts.Framework.DataTypes.Powerups;
    using PirateKings.Assets.Scripts.Framework.DataTypes.Powerups.ConcretePowerups;
    using RSG;
    using UnityEngine;

    #endregion

    public class PirateKingsWheelPowerupsDecorator : MonoBehaviour, IPirateKingsWheelPowerupsDecorator
    {

        #region Constants

        /// <summary>
        /// Passed as the second argument of SetNewTimeToPlay, together with _spinsCapBarSpeed, each
        /// time the spin-cap effect changes with animation.
        /// </summary>
        private const float SPINS_CAP_BAR_MOVEMENT_SPEED = 2f;

        #endregion
        
        #region SerializeFields

        /// <summary>
        /// Stays active while spin regeneration runs, and camera transitions toggle it so it shows
        /// only at the wheel.
        /// </summary>
        [SerializeField] private GameObject _fasterSpinRegenerationParticles;
        /// <summary>
        /// Inspector value limited to the range 0.5–2 and passed as the first argument of
        /// SetNewTimeToPlay.
        /// </summary>
        [SerializeField][Range(0.5f, 2f)] private float _spinsCapBarSpeed = 1.5f;

        #endregion

        #region MonoBehaviour

        private void Awake()
        {
            // Each link is null-checked, so a missing login response or missing variables count as
            // powerups disabled.
            var arePowerupsEnabled = LoginResponseContainer.LoginResponse != null && LoginResponseContainer.LoginResponse.Variables != null 
                && LoginResponseContainer.LoginResponse.Variables.powerups_enabled;
            if (!arePowerupsEnabled)
            {
                // Destroys only this component, not its GameObject; OnDestroy then removes the
                // handlers, which C# allows even for handlers that were never added.
                Destroy(this);
            }
        }

        private void Start()
        {
            var powerupManager = JellyServiceLocator.PowerupManager;
            powerupManager
                .GetActivePowerupsAsList()
                .Then(powerups =>
                      {
                    // Powerups that were already running before this component existed are applied
                    // without animation.
                    SetInitialState(powerups);
                      })
                .Catch(OnGetPowerupsListError)
                .Done(powerups =>
                      {
                    // Subscriptions are made only at the end of the chain, after SetInitialState
                    // has run on the same list.
                    SubscribeToPowerupsEvents(powerups);
                    SubscribeToTransitionEvents();
                });
        }

        private void OnDestroy()
        {
            // Both unsubscribe methods only remove handlers, so they also work when Start never
            // reached Done.
            UnsubscribeFromPowerupsEvents();
            UnsubscribeFromTransitionEvents();
        }

        #endregion
        
        #region Private

        private void OnGetPowerupsListError(Exception e)
        {
            Debugger.Log("PirateKingsWheelPowerupsDecorator: Can't fetch powerups initial state", Debugger.LogLevelType.Error);
        }

        private void SetInitialState(List<PowerupBase> powerups)
        {
            // A null or empty list leaves nothing to switch on.
            if (powerups == null || powerups.Count == 0)
            {
                return;
            }

            foreach (var powerup in powerups)
            {
                // Inactive entries are skipped, so their effects stay off.
                if (!powerup.IsActive)
                {
                    continue;
                }

                TurnPowerupOn(powerup, false);
            }
        }

        private void SubscribeToPowerupsEvents(List<PowerupBase> powerups)
        {
            var powerupManager = JellyServiceLocator.PowerupManager;
            // Removing each handler before adding it keeps at most one copy of it, even if this
            // method runs more than once.
            powerupManager.PowerupStopped -= OnPowerupStopped;
            powerupManager.PowerupStopped += OnPowerupStopped;

            powerupManager.PowerupActivated -= OnPowerupActivated;
            powerupManager.PowerupActivated += OnPowerupActivated;
        }

        private void SubscribeToTransitionEvents()
        {
            JellyServiceLocator.GameplayEventBus.CameraTransitionStart -= OnCameraTransitionStart;
            JellyServiceLocator.GameplayEventBus.CameraTransitionStart += OnCameraTransitionStart;

            JellyServiceLocator.GameplayEventBus.CameraTransitionEnd -= OnCameraTransitionEnd;
            JellyServiceLocator.GameplayEventBus.CameraTransitionEnd += OnCameraTransitionEnd;
        }

        private void UnsubscribeFromTransitionEvents()
        {
            JellyServiceLocator.GameplayEventBus.CameraTransitionStart -= OnCameraTransitionStart;
            JellyServiceLocator.GameplayEventBus.CameraTransitionEnd -= OnCameraTransitionEnd;
        }

        private void UnsubscribeFromPowerupsEvents()
        {
            var powerupManager = JellyServiceLocator.PowerupManager;
            powerupManager.PowerupStopped -= OnPowerupStopped;
            powerupManager.PowerupActivated -= OnPowerupActivated;

        }

        #endregion

        #region IPirateKingsWheelPowerupsDecorator

        /// <summary>
        /// Gives the spin bar the powerup's extra spins and shows the particles; the returned
        /// promise is already resolved.
        /// </summary>
        public IPromise TurnSpinsRegenerationEffectOn(int spinsToAdd)
        {
            SpinBar.Instance.AddExtraSpinsAmount(spinsToAdd);
            _fasterSpinRegenerationParticles.SetActive(true);
            return Promise.Resolved();
        }

        public IPromise TurnSpinsRegenerationEffectOff()
        {
            // Reverses TurnSpinsRegenerationEffectOn by clearing the extra spins and hiding the
            // particles.
            SpinBar.Instance.ResetExtraSpins();
            _fasterSpinRegenerationParticles.SetActive(false);
            return Promise.Resolved();
        }

        public IPromise TurnSpinsCapEffectOn(bool animate, int cap)
        {
            var spinBar = SpinBar.Instance;
            // With animate, the texture, capacity and bar fill change inside the exit effect's
            // callback, and ReturnOldTimeToPlay restores the timing at its end; without animate
            // the same three changes are made at once and the timing is left alone.
            if (animate)
            {
                spinBar.SetNewTimeToPlay(_spinsCapBarSpeed, SPINS_CAP_BAR_MOVEMENT_SPEED);
                spinBar.PlaySpinBarExitEffect(() =>
                                              {
                                              spinBar.SwitchToSpinsCapTexture();
                                              spinBar.SetPowerupCapacity(cap);
                                              spinBar.SetNewTimeToPlay(_spinsCapBarSpeed, SPINS_CAP_BAR_MOVEMENT_SPEED);
                                              // Redraws the bar from the current spin count, so
                                              // the fill matches the new capacity.
                                              spinBar.UpdateSpinsBarVisual(GameManager.Instance.Spins, true);
                                              spinBar.ReturnOldTimeToPlay();
                                              });
            }
            else
            {
                spinBar.SwitchToSpinsCapTexture();
                spinBar.SetPowerupCapacity(cap);
                spinBar.UpdateSpinsBarVisual(GameManager.Instance.Spins, true);
            }
            // Resolved at once, so callers do not wait for the exit effect callback.
            return Promise.Resolved();
        }

        public IPromise TurnSpinsCapEffectOff()
        {
            var spinBar = SpinBar.Instance;
            spinBar.SetNewTimeToPlay(_spinsCapBarSpeed, SPINS_CAP_BAR_MOVEMENT_SPEED);
            // Always animated: the reverse of the animated branch of TurnSpinsCapEffectOn, back to
            // the regular texture and capacity.
            spinBar.PlaySpinBarExitEffect(() =>
                                          {
                                          spinBar.SwitchToRegularTexture();
                                          spinBar.ResetPowerupCapacity();
                                          spinBar.SetNewTimeToPlay(_spinsCapBarSpeed, SPINS_CAP_BAR_MOVEMENT_SPEED);
                                          spinBar.UpdateSpinsBarVisual(GameManager.Instance.Spins, true);
                                          spinBar.ReturnOldTimeToPlay();
                                          });
            return Promise.Resolved();
        }

        #endregion
        
        #region Events Subscribers

        private void OnPowerupActivated(PowerupType powerupType)
        {
            var powerupManager = JellyServiceLocator.PowerupManager;
            // The event carries only the type, so the powerup object is looked up first to read
            // its data, such as the cap or the spins to add.
            powerupManager.GetPowerUpByType(powerupType).Then(powerup =>
            {
                TurnPowerupOn(powerup, true);
            });
        }

        private void OnPowerupStopped(PowerupType powerupType)
        {
            TurnPowerupOff(powerupType);
        }
        
        private void TurnPowerupOn(PowerupBase basePowerup, bool animate)
        {
            // The as casts rely on the Type value matching the concrete class; any other type has
            // no wheel effect here.
            switch (basePowerup.Type)
            {
                case PowerupType.SpinCap:
                    var spinCapPowerup = basePowerup as SpinCapPowerup;
                    TurnSpinsCapEffectOn(animate, spinCapPowerup.Cap);
                    break;

                case PowerupType.SpinRegeneration:
                    var spinRegenerationPowerup = basePowerup as SpinRegenerationPowerup;
                    TurnSpinsRegenerationEffectOn(spinRegenerationPowerup.SpinsToAdd);
                    break;

                default:
                    break;
            }
        }

        private void TurnPowerupOff(PowerupType powerupType)
        {
            // Mirrors TurnPowerupOn but works from the type alone, because the manager has already
            // removed a stopped timed powerup before it raises PowerupStopped.
            switch (powerupType)
            {
                case PowerupType.SpinCap:
                    TurnSpinsCapEffectOff();
                    break;

                case PowerupType.SpinRegeneration:
                    TurnSpinsRegenerationEffectOff();
                    break;

                default:
                    break;
            }
        }

        #endregion
        
        #region Transition Event Listeners

        private void OnCameraTransitionStart(TransitionManager.TransitionState startState, TransitionManager.TransitionState endState)
        {
            var powerupManager = JellyServiceLocator.PowerupManager;

            // Only a transition that starts at the wheel hides the particles, and only while spin
            // regeneration is active.
            var isWheelState = startState == TransitionManager.TransitionState.Wheel;
            
            var needToTurnOffRegenerationParticles = powerupManager.IsPowerupActive(PowerupType.SpinRegeneration) && isWheelState;
            if (needToTurnOffRegenerationParticles)
            {
                _fasterSpinRegenerationParticles.SetActive(false);
            }
        }

        private void OnCameraTransitionEnd(TransitionManager.TransitionState endState)
        {
            var powerupManager = JellyServiceLocator.PowerupManager;

            // The particles come back when a transition ends at the wheel while regeneration is
            // still active, so going wheel → other screen → wheel hides them and then restores
            // them.
            var isWheelState = endState == TransitionManager.TransitionState.Wheel;

            var needToTurnOnRegenerationParticles = powerupManager.IsPowerupActive(PowerupType.SpinRegeneration) && isWheelState;
            if (needToTurnOnRegenerationParticles)
            {
                _fasterSpinRegenerationParticles.SetActive(true);
            }
        }
        
        #endregion
    }
}
