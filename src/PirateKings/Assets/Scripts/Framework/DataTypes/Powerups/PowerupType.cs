/*
 * Five powerup kinds; CashMultiplier is zero and DoubleHit is four.
 */
namespace PirateKings.Assets.Scripts.Framework.DataTypes.Powerups
{
    public enum PowerupType
    {
        CashMultiplier,
        MinersSpeed,
        SpinCap,
        SpinRegeneration,
        DoubleHit
    }
}
