/*
 * Declares the powerup bus: three events, each with a Report method of the same name, each passing
 * the PowerupType it concerns.
 */
using System;
using PirateKings.Assets.Scripts.Framework.DataTypes.Powerups;

namespace PirateKings.Game.Events
{
    /// <summary>
    /// Powerup purchase events (PowerupsEventBus).
    /// </summary>
    public interface IPowerupsEventBus
    {
        /// <summary>
        /// Named for the moment before the powerup animation, while the other two events report a
        /// purchase's outcome.
        /// </summary>
        event Action<PowerupType> BeforePowerupAnimationBegins;
        event Action<PowerupType> PowerupPurchaseFailed;
        event Action<PowerupType> PowerupSucccessfullyPurchased;

        void ReportBeforePowerupAnimationBegins(PowerupType powerupType);
        void ReportPowerupPurchaseFailed(PowerupType powerupType);
        void ReportPowerupSucccessfullyPurchased(PowerupType powerupType);
    }
}
