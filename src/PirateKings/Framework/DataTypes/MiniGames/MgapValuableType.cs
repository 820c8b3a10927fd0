/*
 * Values start at 1, so a default zero matches no member.
 */
namespace PirateKings.Framework.DataTypes.MiniGames
{
    public enum MgapValuableType
    {
        Cash = 1,
        Spins = 2
    }
}
