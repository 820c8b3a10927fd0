/*
 * Timed powerup that carries a Cap value copied from its server data; all timing and activation
 * come from TimedPowerup.
 */
using PirateKings.Assets.Scripts.Framework.DataTypes.Powerups.ServerData;

namespace PirateKings.Assets.Scripts.Framework.DataTypes.Powerups.ConcretePowerups
{
    public class SpinCapPowerup : TimedPowerup
    {
        public SpinCapPowerup(SpinCapPowerupServerData data) : base(data)
        {
            this.Type = PowerupType.SpinCap;
            this.Cap = data.Cap;
        }

        public int Cap { get; set; }
    }
}
