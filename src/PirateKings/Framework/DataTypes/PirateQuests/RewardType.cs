/*
 * Kinds of reward a pirate quest grants, numbered from zero.
 */
namespace PirateKings.Framework.DataTypes.PirateQuests
{
    public enum RewardType
    {
        Cash,
        Spin,
        DailyCoin
    }
}
