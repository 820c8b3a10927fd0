/*
 * Declares both immediate and promise-based reads: GetPowerupImmediate returns a typed powerup at
 * once, while GetPowerUpByType and the two GetActivePowerups calls answer through promises.
 * ActivatePowerup has one overload for spin-cap and one for spin-regeneration powerups.
 * PowerupActivated and PowerupStopped carry the powerup's type, which
 * ClaimProgressBarPowerupDecorator filters on.
 */
namespace PirateKings.Framework.Services
{
    using System;
    using System.Collections.Generic;
    using PirateKings.Assets.Scripts.Framework.DataTypes.Powerups;
    using PirateKings.Assets.Scripts.Framework.DataTypes.Powerups.ConcretePowerups;
    using RSG;

    /// <summary>
    /// The player's powerups: loaded from the server, activated and timed (implemented by PowerupManager).
    /// </summary>
    public interface IPowerupManager
    {
        event Action<PowerupType> PowerupActivated;
        event Action<PowerupType> PowerupStopped;

        bool IsInitialized { get; }
        List<PowerupBase> Powerups { get; }

        IPromise<PowerupBase> GetPowerUpByType(PowerupType type);
        T GetPowerupImmediate<T>(PowerupType powerupType) where T : PowerupBase;
        bool IsPowerupActive(PowerupType powerupType);
        bool IsPowerupExists(PowerupType type);
        IPromise ActivatePowerup(SpinCapPowerup spinCapPowerup);
        IPromise ActivatePowerup(SpinRegenerationPowerup spinRegenerationPowerup);
        IPromise<List<PowerupBase>> GetActivePowerupsAsList();
        IPromise<IDictionary<PowerupType, PowerupBase>> GetActivePowerupsAsDictionary();
        IPromise ReloadPowerups();
    }
}
