/*
 * Pairs a quest reward type with its amount, stored as a long.
 */
using PirateKings.Framework.DataTypes.PirateQuests;

namespace PirateKings.Assets.Scripts.Framework.DataTypes.Store
{
    public class PirateQuestValuableAmountData
    {
        public RewardType RewardType;
        public long Amount;
    }
}
