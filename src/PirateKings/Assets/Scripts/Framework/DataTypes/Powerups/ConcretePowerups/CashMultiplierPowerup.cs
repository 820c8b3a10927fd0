/*
 * Timed powerup that carries an integer Multiplier copied from its server data, with all timing,
 * activation and stopping left to TimedPowerup.
 */
using PirateKings.Assets.Scripts.Framework.DataTypes.Powerups.ServerData;

namespace PirateKings.Assets.Scripts.Framework.DataTypes.Powerups.ConcretePowerups
{
    public class CashMultiplierPowerup : TimedPowerup
    {
        public CashMultiplierPowerup(CashMultiplierPowerupServerData data) : base(data)
        {
            Multiplier = data.Multiplier;
            Type = PowerupType.CashMultiplier;
        }

        public int Multiplier { get; set; }
    }
}
