/*
 * Timed powerup settings plus SpinsToAdd, which SpinRegenerationPowerup copies.
 */
namespace PirateKings.Assets.Scripts.Framework.DataTypes.Powerups.ServerData
{
    public class SpinsRegenerationPowerupServerData : TimedPowerupServerData
    {
        public int SpinsToAdd;
    }
}
