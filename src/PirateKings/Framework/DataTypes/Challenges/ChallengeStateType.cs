/*
 * Explicit states from 0 to 3: None, Running, then finished and not claimed, then finished and
 * claimed.
 */
namespace PirateKings.Framework.DataTypes.Challenges
{
    public enum ChallengeStateType
    {
        None = 0,
        Running = 1,
        FinishedNotClaimed = 2,
        FinishedAndClaimed = 3
    }
}
