/*
 * Values run from 0 to 3, and then GoldenWedge is set explicitly to 5, so no member has the value
 * 4.
 */
namespace PirateKings.Framework.DataTypes.Challenges
{
    public enum ChallengeActionDetalied
    {
        StealNonCashKing,
        StealFromCashKing,
        AttackShield,
        AttackDamage,
        GoldenWedge = 5,
    }
}
