/*
 * Timed powerup settings plus the integer multiplier that CashMultiplierPowerup copies.
 */
namespace PirateKings.Assets.Scripts.Framework.DataTypes.Powerups.ServerData
{
    public class CashMultiplierPowerupServerData : TimedPowerupServerData
    {
        public int Multiplier;
    }
}
