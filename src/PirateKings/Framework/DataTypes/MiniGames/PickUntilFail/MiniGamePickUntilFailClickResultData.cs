/*
 * One pick outcome: an amount and whether the pick failed, both fixed at construction.
 */
namespace PirateKings.Framework.DataTypes.MiniGames.PickUntilFail
{
    public class MiniGamePickUntilFailClickResultData
    {
        public MiniGamePickUntilFailClickResultData(long result, bool isFail)
        {
            Result = result;
            IsFail = isFail;
        }

        public long Result { get; private set; }
        public bool IsFail { get; private set; }
    }
}
