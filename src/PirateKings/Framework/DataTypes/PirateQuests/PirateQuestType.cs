/*
 * Kinds of pirate quest, numbered from zero in declaration order.
 */
namespace PirateKings.Framework.DataTypes.PirateQuests
{
    public enum PirateQuestType
    {
        Killer,
        Robber,
        Other
    }
}
