/*
 * Timed powerup settings plus a DoubleCashOnAttack flag; DoubleHitPowerup reads its timing fields.
 */
namespace PirateKings.Assets.Scripts.Framework.DataTypes.Powerups.ServerData
{
    public class DoubleHitPowerupServerData : TimedPowerupServerData
    {
        public bool DoubleCashOnAttack;
    }
}
