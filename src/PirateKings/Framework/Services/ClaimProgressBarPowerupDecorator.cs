/*
 * Turns the powerup manager's activation and stop events into one FasterMinersStateChanged event
 * for the MinersSpeed type, true on start and false on stop, while IsFasterMinersActive asks the
 * manager directly. Subscribing happens after injection in OnPostConstruct and is undone in
 * Dispose.
 */
using System;
using JellyTools.Extensions;
using PirateKings.Assets.Scripts.Framework.DataTypes.Powerups;

namespace PirateKings.Framework.Services
{
    /// <summary>
    /// Follows the faster-miners powerup for the island's gold claim bar: whether it runs, and when it starts or stops.
    /// </summary>
    public class ClaimProgressBarPowerupDecorator : IDisposable
    {
        public event Action<bool> FasterMinersStateChanged;

        [Inject]
        public IPowerupManager PowerupManager { get; set; }

        public bool IsFasterMinersActive
        {
            get { return PowerupManager.IsPowerupActive(PowerupType.MinersSpeed); }
        }

        /// <summary>
        /// Runs after injection, once PowerupManager is set, which subscribing needs.
        /// </summary>
        [PostConstruct]
        public void OnPostConstruct()
        {
            PowerupManager.PowerupActivated += OnPowerupActivated;
            PowerupManager.PowerupStopped += OnPowerupStopped;
        }

        public void Dispose()
        {
            PowerupManager.PowerupActivated -= OnPowerupActivated;
            PowerupManager.PowerupStopped -= OnPowerupStopped;
        }

        private void OnPowerupActivated(PowerupType powerupType)
        {
            // Activations of any other powerup type are ignored.
            if (powerupType == PowerupType.MinersSpeed)
            {
                FasterMinersStateChanged.SafeInvoke(true);
            }
        }

        private void OnPowerupStopped(PowerupType powerupType)
        {
            if (powerupType == PowerupType.MinersSpeed)
            {
                FasterMinersStateChanged.SafeInvoke(false);
            }
        }
    }
}
