/*
 * Shows one active timed powerup at a time in an indicator and cycles through them with a carousel
 * of icon types. On registration it fetches the active powerups, loads the active timed ones into
 * the carousel and shows the first. Only after that does it subscribe to manager, view and
 * carousel events, so updates start once the initial state exists. When a powerup starts or stops,
 * its icon is added to or removed from the carousel, the display advances and the view's switch
 * timer restarts; each timer expiry advances the carousel again. The carousel's first-added and
 * last-removed events show or hide the whole indicator.
 */
using System;
using System.Collections.Generic;
using PirateKings.Assets.Scripts.Framework.DataTypes.Powerups;
using PirateKings.Framework.DataTypes;
using PirateKings.Framework.DataTypes.Powerups;
using PirateKings.Framework.Services;
using PirateKings.Framework.Signals.Popups;
using PirateKings.Framework.Views;
using PirateKings.Input;
using UnityEngine;

namespace PirateKings.Framework.Mediators
{
    using strange.extensions.mediation.impl;

    public class PowerupsIndicatorMediator : Mediator
    {
        #region Injected properties

        [Inject]
        public PowerupsIndicatorView View{ get; set; }

        [Inject]
        public IPopupManager PopupManager { get; set; }

        [Inject]
        public IPowerupManager PowerupsManager { get; set; }

        [Inject]
        public PowerupIconsData PowerupsIcons { get; set; }

        #endregion

        #region Private properties

        /// <summary>
        /// Maps a reported powerup to its carousel icon; a type missing here makes the indexer
        /// throw KeyNotFoundException.
        /// </summary>
        private readonly IDictionary<PowerupType, PowerupIconType> _powerupToIconType = new Dictionary<PowerupType, PowerupIconType>
        {
            {PowerupType.CashMultiplier, PowerupIconType.CashMultiplier},
            {PowerupType.DoubleHit, PowerupIconType.DoubleHit},
            {PowerupType.MinersSpeed, PowerupIconType.MinersSpeed},
            {PowerupType.SpinCap, PowerupIconType.SpinCap},
            {PowerupType.SpinRegeneration, PowerupIconType.SpinRegeneration},
        };

        /// <summary>
        /// Reverse of the table above, used to turn an icon back into a powerup so its remaining
        /// time can be queried; both tables must list the same pairs.
        /// </summary>
        private readonly IDictionary<PowerupIconType, PowerupType> _powerupIconToType = new Dictionary<PowerupIconType, PowerupType>
        {
            {PowerupIconType.CashMultiplier, PowerupType.CashMultiplier},
            {PowerupIconType.DoubleHit, PowerupType.DoubleHit},
            {PowerupIconType.MinersSpeed, PowerupType.MinersSpeed},
            {PowerupIconType.SpinCap, PowerupType.SpinCap},
            {PowerupIconType.SpinRegeneration, PowerupType.SpinRegeneration},
        };

        /// <summary>
        /// Holds the icon types of active timed powerups in display order; a new one is created on
        /// each OnRegister.
        /// </summary>
        private PowerupsCarousel _powerupsCarousel;
        #endregion

        #region Methods override

        public override void OnRegister()
        {
            base.OnRegister();

            this._powerupsCarousel = new PowerupsCarousel();

            // Loading, initial display and subscriptions are chained in that order; a fetch
            // failure is logged through OnGetPowerupsListError.
            this.PowerupsManager
                .GetActivePowerupsAsList()
                .Catch(OnGetPowerupsListError)
                .Then(powerups => LoadActivePowerups(powerups))
                .Then(powerups => SetInitialState())
                .Done(powerups =>
                {
                    SubscribeOnPowerupManagerEvents();
                    SubscribeOnViewEvents();
                    SubscribeToCarouselEvents();
                });
        }

        private void OnGetPowerupsListError(Exception e)
        {
            Debugger.Log("PowerupsIndicatorMediator: Can't fetch powerups initial state. Error: " + e.Message, Debugger.LogLevelType.Error);
        }

        public override void OnRemove()
        {
            base.OnRemove();

            // Undoes the view and manager subscriptions made at the end of OnRegister.
            UnsubscribeFromViewEvents();
            UnsubscribeFromPowerupsStoreEvents();
        }

        #endregion

        #region Powerup Manager events

        private void SubscribeOnPowerupManagerEvents()
        {
            // Removing before adding keeps a single handler even if subscription runs more than
            // once.
            PowerupsManager.PowerupActivated -= OnPowerupsActivated;
            PowerupsManager.PowerupActivated += OnPowerupsActivated;

            PowerupsManager.PowerupStopped -= OnPowerupStopped;
            PowerupsManager.PowerupStopped += OnPowerupStopped;
        }

        private void SubscribeToCarouselEvents()
        {
            _powerupsCarousel.AddedFirstPowerup -= OnFirstPowerupAdded;
            _powerupsCarousel.AddedFirstPowerup += OnFirstPowerupAdded;

            _powerupsCarousel.RemovedLastPowerup -= OnLastPowerupRemoved;
            _powerupsCarousel.RemovedLastPowerup += OnLastPowerupRemoved;
        }

        private void UnsubscribeFromPowerupsStoreEvents()
        {
            PowerupsManager.PowerupActivated -= OnPowerupsActivated;
            PowerupsManager.PowerupStopped -= OnPowerupStopped;
        }

        #endregion

        #region Callbacks

        private void OnPowerupStopped(PowerupType stoppedPowerup)
        {
            RemoveActivatedPowerupFromList(stoppedPowerup);
        }

        private void OnPowerupsActivated(PowerupType startedPowerup)
        {
            // The immediate lookup supplies the TimedPowerup whose Type selects the icon to add.
            var powerup = PowerupsManager.GetPowerupImmediate<TimedPowerup>(startedPowerup);
            AddActivatedPowerupToList(powerup);
        }

        #endregion

        #region View events

        private void SubscribeOnViewEvents()
        {
            View.SwitchPeriodOver -= OnViewSwitchPeriodIsOver;
            View.SwitchPeriodOver += OnViewSwitchPeriodIsOver;
        }

        private void UnsubscribeFromViewEvents()
        {
            View.SwitchPeriodOver -= OnViewSwitchPeriodIsOver;
        }

        #endregion

        #region Private methods

        private void SetInitialState()
        {
            // With no active timed powerups, the view is left untouched and no icon is chosen.
            if (_powerupsCarousel.ItemsCount <= 0)
            {
                return;
            }

            UpdateIconVisibility();
            DisplayNextPowerup();
        }

        private void LoadActivePowerups(List<PowerupBase> powerups)
        {
            if (powerups == null || powerups.Count == 0)
            {
                return;
            }
            
            foreach (var powerupBase in powerups)
            {
                // Non-timed powerups and inactive timed ones are skipped, so only running timers
                // become carousel entries.
                var powerup = powerupBase as TimedPowerup;
                var isActive = powerup != null && powerup.IsActive;

                if (isActive)
                {
                    var iconType = _powerupToIconType[powerup.Type];
                    _powerupsCarousel.AddPowerup(iconType);
                }
            }

            // Reset runs once all entries are added, before SetInitialState calls MoveNext.
            _powerupsCarousel.Reset();
        }

        private void RemoveActivatedPowerupFromList(PowerupType powerup)
        {
            var iconType = _powerupToIconType[powerup];
            _powerupsCarousel.Remove(iconType);

            // Advancing at once and restarting the timer gives the newly shown icon a full
            // IndicatorSwitchPeriod.
            DisplayNextPowerup();
            View.ResetAndStartSwitchTimer(View.IndicatorSwitchPeriod);
        }

        private void AddActivatedPowerupToList(TimedPowerup powerup)
        {
            var iconType = _powerupToIconType[powerup.Type];
            _powerupsCarousel.AddPowerup(iconType);

            // The new icon is shown at once rather than waiting for the current switch period to
            // end.
            DisplayNextPowerup();
            View.ResetAndStartSwitchTimer(View.IndicatorSwitchPeriod);
        }

        private void OnFirstPowerupAdded()
        {
            UpdateIconVisibility();
        }

        private void OnLastPowerupRemoved()
        {
            UpdateIconVisibility();
        }

        private void UpdateIconVisibility()
        {
            // The indicator is visible exactly when the carousel holds at least one icon.
            var canBeShown = _powerupsCarousel.ItemsCount > 0;

            if (canBeShown)
            {
                View.ShowIndicator();
            }
            else
            {
                View.HideIndicator();
            }
        }

        /// <summary>
        /// Picks the next icon and chooses how to show it. If there is nothing new (no next entry,
        /// or the next equals the current icon), only visibility is refreshed. An empty indicator
        /// shows the next icon immediately. Otherwise it fades from the current icon, e.g. current
        /// DoubleHit to next SpinCap passes DoubleHit's remaining seconds as the outgoing time and
        /// SpinCap's as the incoming time.
        /// </summary>
        private void DisplayNextPowerup()
        {
            var nextPowerup = _powerupsCarousel.MoveNext();

            // When the carousel yields nothing while an icon is shown, the visibility refresh
            // hides the indicator if the carousel is empty.
            if (nextPowerup == null && View.CurrentPowerupIcon != PowerupIconType.None)
            {
                UpdateIconVisibility();
                return;
            }

            // With a single active powerup, MoveNext returns the icon already shown, so no
            // transition is needed.
            if (nextPowerup == null || nextPowerup.Type == View.CurrentPowerupIcon)
            {
                UpdateIconVisibility();
                return;
            }

            TimedPowerup currentPowerup = null;

            // Resolves the outgoing powerup so its remaining time can be handed to the fade.
            if (View.CurrentPowerupIcon != PowerupIconType.None)
            {
                var oldPowerupType = _powerupIconToType[View.CurrentPowerupIcon];
                currentPowerup = PowerupsManager.GetPowerupImmediate<TimedPowerup>(oldPowerupType);
            }

            var nextIconType = nextPowerup.Type;
            var nextPowerupType = _powerupIconToType[nextPowerup.Type];
            var nextPowerupObject = PowerupsManager.GetPowerupImmediate<TimedPowerup>(nextPowerupType);
            // The sprite table is keyed by powerup type, not icon type.
            var nextPowerupIcon = PowerupsIcons[nextPowerupType];

            // Nothing is shown yet, so the icon appears without a fade.
            if (View.CurrentPowerupIcon == PowerupIconType.None && nextPowerup.Type != PowerupIconType.None)
            {
                View.DisplayPowerupImmediate(nextPowerupIcon, nextIconType, nextPowerupObject.RemainingSeconds);
                return;
            }

            if (currentPowerup != null && View.CurrentPowerupIcon != nextIconType)
            {
                View.DisplayPowerupFadeIn(nextPowerupIcon, nextIconType, currentPowerup.RemainingSeconds, nextPowerupObject.RemainingSeconds);
                return;
            }

            // When the manager gave no TimedPowerup for the current icon, the fade uses 0 as the
            // outgoing time.
            if (currentPowerup == null && View.CurrentPowerupIcon != nextIconType)
            {
                View.DisplayPowerupFadeIn(nextPowerupIcon, nextIconType, 0, nextPowerupObject.RemainingSeconds);
            }
        }

        /// <summary>
        /// The view's timer expiry is what cycles the icons while several powerups are active.
        /// </summary>
        private void OnViewSwitchPeriodIsOver()
        {
            DisplayNextPowerup();
        }

        #endregion
    }
}
