/*
 * Loads the player's powerups from the server once, keeps them in a dictionary keyed by type, and
 * relays their activation and stop events. The first GetActivePowerupsAsList call creates the
 * dictionary and sends the request. Calls made while that request is pending share its promise,
 * and calls after it settles get a resolved list. After loading, timed powerups that have time
 * left are activated, and each powerup's Activated and Stopped events are forwarded through
 * PowerupActivated and PowerupStopped; a stopped timed powerup is removed and disposed first.
 * ActivatePowerup inserts a single timed powerup, and ReloadPowerups empties everything and
 * rebuilds it from a fresh response.
 */
namespace PirateKings.Framework.Services
{
    #region usings

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Assets.Scripts.Framework.Abstract;
    using global::Assets.Scripts.Web_Service.ServerObjects.Responses;
    using JellyTools.Extensions;
    using PirateKings.Assets.Scripts.Framework.DataTypes.Powerups;
    using PirateKings.Assets.Scripts.Framework.DataTypes.Powerups.ConcretePowerups;
    using RSG;
    using PirateKings.Utils;

    #endregion

    public class PowerupManager : IPowerupManager, IDisposable
    {

        #region Constructors

        /// <summary>
        /// Nothing is loaded here; the first GetActivePowerupsAsList call starts the request
        /// through the injected CkmClient.
        /// </summary>
        public PowerupManager()
        {
            IsInitialized = false;
        }

        private IPromise<PowerupBase> SearchForPowerupInDictionary(IDictionary<PowerupType, PowerupBase> powerups, PowerupType powerupForSearch)
        {
            // Resolves at once with the entry or with null. TryGetValue leaves searchedPowerup
            // null when the type is absent, so an empty dictionary and a missing type give the
            // same result.
            var promise = new Promise<PowerupBase>();
            if (powerups == null || powerups.Count == 0)
            {
                promise.Resolve(null);
                return promise;
            }

            PowerupBase searchedPowerup;
            powerups.TryGetValue(powerupForSearch, out searchedPowerup);

            promise.Resolve(searchedPowerup);

            return promise;
        }

        #endregion

        #region Instance Properties

        /// <summary>
        /// Set to true once loading finishes, whether it succeeded, failed or found powerups
        /// disabled; ReloadPowerups leaves it unchanged.
        /// </summary>
        public bool IsInitialized { get; private set; }

        [Inject]
        public CKMClient CkmClient { get; set; }

        public List<PowerupBase> Powerups
        {
            // Builds a new list on every read, so callers can iterate it while handlers remove
            // entries from the dictionary; the dictionary must already exist, which is true once
            // the first request has started.
            get { return _powerupsDictionary.Values.ToList(); }
        }

        #endregion

        #region Instance Methods

        public IPromise<PowerupBase> GetPowerUpByType(PowerupType type)
        {
            // Waits for loading to finish, then searches, and resolves with null when the type has
            // no entry.
            return GetActivePowerupsAsDictionary().Then(d => SearchForPowerupInDictionary(d, type));
        }

        public T GetPowerupImmediate<T>(PowerupType powerupType) where T : PowerupBase
        {
            // Reads without waiting for loading and returns null before the first request, for a
            // missing type, or when the entry is not a T.
            if (_powerupsDictionary != null && _powerupsDictionary.ContainsKey(powerupType))
            {
                return _powerupsDictionary[powerupType] as T;
            }
            else
            {
                return null;
            }
        }

        public bool IsPowerupActive(PowerupType powerupType)
        {
            // Returns false before loading or when the type has no entry.
            if (!IsPowerupExists(powerupType))
            {
                return false;
            }

            PowerupBase powerup;
            _powerupsDictionary.TryGetValue(powerupType, out powerup);

            return powerup != null && powerup.IsActive;
        }

        public bool IsPowerupExists(PowerupType type)
        {
            return _powerupsDictionary != null && _powerupsDictionary.ContainsKey(type);
        }

        public IPromise ActivatePowerup(SpinCapPowerup spinCapPowerup)
        {
            return ActivatePowerupInternal(PowerupType.SpinCap, spinCapPowerup);
        }

        public IPromise ActivatePowerup(SpinRegenerationPowerup spinRegenerationPowerup)
        {
            return ActivatePowerupInternal(PowerupType.SpinRegeneration, spinRegenerationPowerup);
        }

        private IPromise ActivatePowerupInternal<T>(PowerupType powerupType, T timedPowerup) where T: TimedPowerup
        {
            var promise = new Promise();

            // Errors come back as rejected promises rather than thrown exceptions, so callers see
            // them in Catch.
            if (timedPowerup == null)
            {
                promise.Reject(new Exception("PowerupManager:: Can't activate powerup. Powerup data is invalid"));
                return promise;
            }

            var isPowerupActive = IsPowerupActive(powerupType);

            // A second activation of a type is rejected while the first one runs; an inactive
            // entry of that type is overwritten below.
            if (isPowerupActive)
            {
                var msg = string.Format("PowerupManager:: Can't activate powerup. Powerup {0} is already active", powerupType);
                promise.Reject(new Exception(msg));
                return promise;
            }

            _powerupsDictionary[powerupType] = timedPowerup;
            // Removing before adding keeps one handler per event, even if the same object is
            // passed in again.
            timedPowerup.Activated -= OnPowerupActivated;
            timedPowerup.Activated += OnPowerupActivated;

            timedPowerup.Stopped -= OnPowerupStopped;
            timedPowerup.Stopped += OnPowerupStopped;

            // Activates every timed powerup that has time left, not only this one, and passes true
            // where the initial load passes false.
            RunActivePowerUps(true);

            promise.Resolve();
            return promise;
        }

        public IPromise<List<PowerupBase>> GetActivePowerupsAsList()
        {
            // After loading, or after a failed load, the answer is the current dictionary contents
            // and no new request is sent.
            if (IsInitialized)
            {
                return Promise<List<PowerupBase>>.Resolved(Powerups);
            }
            // Callers that arrive during a request get the same pending promise, so only one
            // server request runs at a time.
            if (PromiseUtils.IsPending(_getActivePowerupsPromise))
            {
                return _getActivePowerupsPromise;
            }
            _getActivePowerupsPromise = new Promise<List<PowerupBase>>();
            RequestActivePowerups(_getActivePowerupsPromise);
            return _getActivePowerupsPromise;
        }

        public IPromise<IDictionary<PowerupType, PowerupBase>> GetActivePowerupsAsDictionary()
        {
            // The list is used only to wait for loading; the result is the live dictionary itself,
            // not a copy.
            return GetActivePowerupsAsList().Then((List<PowerupBase> powerups) => _powerupsDictionary as IDictionary<PowerupType, PowerupBase>);
        }

        /// <summary>
        /// A powerup was bought: reads the powerups from the server again; those now running switch on and tell the game.
        /// </summary>
        public IPromise ReloadPowerups()
        {
            var promise = new Promise();
            CkmClient.GetPowerups((PowerupsDataResponse response) =>
            {
                if (response == null || !response.IsValid)
                {
                    promise.Reject(new Exception("Unable to reload the powerups. Response is invalid"));
                    return;
                }
                // The dictionary must be emptied first because the Add methods use Dictionary.Add,
                // which throws on a key that is already present; this step also expects the
                // dictionary to exist from an earlier load.
                Dispose();
                AddCashMultiplierPowerup(response);
                AddSpinCapPowerup(response);
                AddSpinRegenerationPowerup(response);
                AddMinersSpeedPowerup(response);
                AddDoubleHitPowerup(response);
                SubscribeToPowerupsEvents();
                RunActivePowerUps(true);
                promise.Resolve();
            });
            return promise;
        }

        private void RequestActivePowerups(Promise<List<PowerupBase>> promise)
        {
            // A fresh dictionary replaces any earlier one before the response arrives, so lookups
            // see no powerups until it is filled.
            _powerupsDictionary = new Dictionary<PowerupType, PowerupBase>();
            // Is powerups enabled in game vars ?
            if (!LoginResponseContainer.LoginResponse.Variables.powerups_enabled)
            {
                // With powerups disabled, loading finishes at once with an empty list and no
                // request is sent.
                IsInitialized = true;
                promise.Resolve(Powerups);
                return;
            }

            CkmClient.GetPowerups((PowerupsDataResponse response) =>
            {
                if (response == null || !response.IsValid)
                {
                    // A failed load still marks the manager as initialized, so a later
                    // GetActivePowerupsAsList call resolves with this empty list instead of trying
                    // again.
                    _powerupsDictionary = new Dictionary<PowerupType, PowerupBase>();
                    IsInitialized = true;
                    promise.Reject(new Exception("Unable to load active powerups. Response is invalid"));
                    return;
                }
                // Each Add method uses its own type key on a new dictionary, so no two collide.
                AddCashMultiplierPowerup(response);
                AddSpinCapPowerup(response);
                AddSpinRegenerationPowerup(response);
                AddMinersSpeedPowerup(response);
                AddDoubleHitPowerup(response);

                SubscribeToPowerupsEvents();

                // Passes false here, so powerups already running at load are activated quietly;
                // listeners apply them from the resolved list instead, as the wheel decorator does
                // in SetInitialState.
                RunActivePowerUps(false);

                IsInitialized = true;
                promise.Resolve(Powerups);
            });
        }

        /// <summary>
        /// Only the double-hit entry gets a Deactivated handler; this returns early when there is
        /// no dictionary, no such entry, or the entry is not a DoubleHitPowerup.
        /// </summary>
        private void UnSubscriveFromPowerupDataUpdates()
        {
            if (_powerupsDictionary == null)
            {
                return;
            }
            if (!_powerupsDictionary.ContainsKey(PowerupType.DoubleHit))
            {
                return;
            }

            var doubleHitPowerup = _powerupsDictionary[PowerupType.DoubleHit];

            if (doubleHitPowerup != null)
            {
                var concretePowerup = doubleHitPowerup as DoubleHitPowerup;
                if (concretePowerup == null)
                {
                    return;
                }
                concretePowerup.Deactivated -= OnDoubleHitPowerupStopped;
            }
        }

        private void RunActivePowerUps(bool notifyGameAboutActivation)
        {
            foreach (var powerup in Powerups)
            {
                var timedPowerup = powerup as TimedPowerup;
                if (timedPowerup != null)
                {
                    // A timed powerup starts only if it has time left and is not already active:
                    // one with RemainingSeconds 0 stays off, and one already running is not
                    // activated twice.
                    if (timedPowerup.RemainingSeconds > 0 && !timedPowerup.IsActive)
                    {
                        timedPowerup.Activate(notifyGameAboutActivation);
                    }
                }
            }
        }

        private void AddMinersSpeedPowerup(PowerupsDataResponse response)
        {
            // Each Add method skips a powerup that the response leaves null, so only the powerups
            // the server sent are stored.
            if (response.MinersSpeedPowerup == null)
            {
                return;
            }
            var minersSpeedPowerup = new MinersSpeedPowerup(response.MinersSpeedPowerup);
            _powerupsDictionary.Add(PowerupType.MinersSpeed, minersSpeedPowerup);
        }

        private void AddSpinRegenerationPowerup(PowerupsDataResponse response)
        {
            if (response.SpinsRegenerationPowerup == null)
            {
                return;
            }
            var spinRegenerationPowerup = new SpinRegenerationPowerup(response.SpinsRegenerationPowerup);
            _powerupsDictionary.Add(PowerupType.SpinRegeneration, spinRegenerationPowerup);
        }

        private void AddSpinCapPowerup(PowerupsDataResponse response)
        {
            if (response.SpinBarCapPowerup == null)
            {
                return;
            }
            var spinCapPowerup = new SpinCapPowerup(response.SpinBarCapPowerup);
            _powerupsDictionary.Add(PowerupType.SpinCap, spinCapPowerup);
        }

        private void AddCashMultiplierPowerup(PowerupsDataResponse response)
        {
            if (response.CashMultiplierPowerup == null)
            {
                return;
            }
            var cashMultiplierPowerup = new CashMultiplierPowerup(response.CashMultiplierPowerup);
            _powerupsDictionary.Add(PowerupType.CashMultiplier, cashMultiplierPowerup);
        }

        private void AddDoubleHitPowerup(PowerupsDataResponse response)
        {
            if (response.DoubleHitPowerup == null)
            {
                return;
            }
            var doubleHitPowerup = new DoubleHitPowerup(response.DoubleHitPowerup);

            _powerupsDictionary.Add(PowerupType.DoubleHit, doubleHitPowerup);
            // Double hit reports its end through Deactivated rather than Stopped, and that is
            // routed into the same stop handling.
            doubleHitPowerup.Deactivated += OnDoubleHitPowerupStopped;

            // Activated at load time without notification when the response's DoubleCashOnAttack
            // flag is set.
            if (response.DoubleHitPowerup.DoubleCashOnAttack)
            {
                doubleHitPowerup.Activate(false);
            }
        }

        private void OnDoubleHitPowerupStopped()
        {
            // Raises PowerupStopped for DoubleHit; the entry is removed only if it is a
            // TimedPowerup, because OnPowerupStopped looks it up as one.
            OnPowerupStopped(PowerupType.DoubleHit);

        }

        private void SubscribeToPowerupsEvents()
        {
            if (Powerups == null || Powerups.Count == 0)
            {
                return;
            }

            // Every powerup forwards Activated; only TimedPowerup instances have a Stopped event
            // to forward.
            foreach (var powerupBase in Powerups)
            {
                powerupBase.Activated -= OnPowerupActivated;
                powerupBase.Activated += OnPowerupActivated;

                var timedPowerup = powerupBase as TimedPowerup;
                if (timedPowerup != null)
                {
                    timedPowerup.Stopped -= OnPowerupStopped;
                    timedPowerup.Stopped += OnPowerupStopped;
                }
            }
        }

        private void OnPowerupStopped(PowerupType powerupType)
        {
            // Looked up as a TimedPowerup; a missing entry or another kind skips the cleanup, but
            // PowerupStopped is raised either way.
            var powerup = GetPowerupImmediate<TimedPowerup>(powerupType);
            if (powerup != null)
            {
                // Removed before the event fires, so listeners that query this type see it as
                // gone.
                _powerupsDictionary.Remove(powerup.Type);
                powerup.Activated -= OnPowerupActivated;
                powerup.Stopped -= OnPowerupStopped;
                powerup.Dispose();
            }
            PowerupStopped.SafeInvoke(powerupType);
        }

        private void OnPowerupActivated(PowerupType powerupType)
        {
            PowerupActivated.SafeInvoke(powerupType);
        }

        #endregion

        #region Fields

        /// <summary>
        /// Null until the first request; holds at most one powerup per type.
        /// </summary>
        private IDictionary<PowerupType, PowerupBase> _powerupsDictionary;
        /// <summary>
        /// The latest load request, kept so that pending callers can share it.
        /// </summary>
        private Promise<List<PowerupBase>> _getActivePowerupsPromise;

        #endregion

        #region IPowerupManager

        /// <summary>
        /// Forwarded from each stored powerup's Activated event.
        /// </summary>
        public event Action<PowerupType> PowerupActivated;
        /// <summary>
        /// Raised after a stopped timed powerup has been removed and disposed.
        /// </summary>
        public event Action<PowerupType> PowerupStopped;
        #endregion
        
        #region IDisposable
        
              /// <summary>
              /// ReloadPowerups calls this to empty the manager before rebuilding it; the
              /// dictionary object is kept and only emptied.
              /// </summary>
              public void Dispose()
        {
            CleanPowerups();
            UnSubscriveFromPowerupDataUpdates();
        }

        private void CleanPowerups()
        {
            // Nothing to clean before the first request has created the dictionary.
            if (_powerupsDictionary == null)
            {
                return;
            }
            foreach (var powerup in Powerups)
            {
                powerup.Activated -= OnPowerupActivated;

                var timedPowerup = powerup as TimedPowerup;
                if (timedPowerup != null)
                {
                    timedPowerup.Stopped -= OnPowerupStopped;
                }

                powerup.Dispose();
            }
            // Clear keeps the same dictionary instance, so any code still holding it from
            // GetActivePowerupsAsDictionary sees it empty.
            _powerupsDictionary.Clear();
        }
        
        #endregion
    }
}
