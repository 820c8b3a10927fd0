/*
 * Miner speed multiplier plus the starting active state, both copied by MinersSpeedPowerup.
 */
namespace PirateKings.Assets.Scripts.Framework.DataTypes.Powerups.ServerData
{
    public class MinersSpeedPowerupServerData : PowerupServerData
    {
        public float Multiplier;
        public bool IsActive;
    }
}
