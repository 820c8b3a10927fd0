/*
 * Timed powerup settings plus the Cap that SpinCapPowerup copies.
 */
namespace PirateKings.Assets.Scripts.Framework.DataTypes.Powerups.ServerData
{
    public class SpinCapPowerupServerData : TimedPowerupServerData
    {
        public int Cap;
    }
}
