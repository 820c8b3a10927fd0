/*
 * Timed powerup holding the SpinsToAdd count from its server data; the count is read-only after
 * construction, and timing comes from TimedPowerup.
 */
using PirateKings.Assets.Scripts.Framework.DataTypes.Powerups.ServerData;

namespace PirateKings.Assets.Scripts.Framework.DataTypes.Powerups.ConcretePowerups
{
    public class SpinRegenerationPowerup : TimedPowerup
    {
        public int SpinsToAdd { get; private set; }

        public SpinRegenerationPowerup(SpinsRegenerationPowerupServerData data) : base(data)
        {
            this.Type = PowerupType.SpinRegeneration;
            this.SpinsToAdd = data.SpinsToAdd;
        }
    }
}
