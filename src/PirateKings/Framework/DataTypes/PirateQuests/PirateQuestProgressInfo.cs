/*
 * Mutable pair of a quest id and its progress count.
 */
namespace PirateKings.Framework.DataTypes.PirateQuests
{
	public class PirateQuestProgressInfo
	{
		public PirateQuestProgressInfo()
		{
		}

		public string QuestId;
		public int QuestProgress;
	}
}
