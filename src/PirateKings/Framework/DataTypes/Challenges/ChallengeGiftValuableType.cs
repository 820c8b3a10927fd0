 
/*
 * Four challenge gift kinds; Cash is the zero default and Shield is three.
 */
namespace PirateKings.Framework.DataTypes.Challenges
{
    public enum ChallengeGiftValuableType
    {
        Cash,
        Spins,
        DailyCoins,
		Shield
    }
}
