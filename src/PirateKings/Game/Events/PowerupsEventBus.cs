/*
 * Implements the powerup bus by forwarding: each of the three Report methods hands its PowerupType
 * to SafeInvoke on the matching event and keeps nothing.
 */
using System;
using JellyTools.Extensions;
using PirateKings.Assets.Scripts.Framework.DataTypes.Powerups;

namespace PirateKings.Game.Events
{
    public class PowerupsEventBus : IPowerupsEventBus
    {
        public event Action<PowerupType> BeforePowerupAnimationBegins;
        public event Action<PowerupType> PowerupPurchaseFailed;
        public event Action<PowerupType> PowerupSucccessfullyPurchased;

        public void ReportBeforePowerupAnimationBegins(PowerupType powerupType)
        {
            BeforePowerupAnimationBegins.SafeInvoke(powerupType);
        }

        /// <summary>
        /// Failed and successful purchases are separate events, so a handler subscribes to the
        /// outcome it needs instead of testing a flag.
        /// </summary>
        public void ReportPowerupPurchaseFailed(PowerupType powerupType)
        {
            PowerupPurchaseFailed.SafeInvoke(powerupType);
        }

        public void ReportPowerupSucccessfullyPurchased(PowerupType powerupType)
        {
            PowerupSucccessfullyPurchased.SafeInvoke(powerupType);
        }
    }
}
