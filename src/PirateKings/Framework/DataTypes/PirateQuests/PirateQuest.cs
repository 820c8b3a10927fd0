/*
 * Mutable quest record: id, type, reward, text, progress and goal in public fields. Completion is
 * computed from progress and goal, not stored.
 */
using PirateKings.Assets.Scripts.Framework.DataTypes.Store;

namespace PirateKings.Framework.DataTypes.PirateQuests
{
	public class PirateQuest
	{
		public PirateQuest()
		{
		}
		
		public string QuestId;
		public PirateQuestType Type;

		public PirateQuestValuableAmountData QuestReward;

		public string Name;
		public string Description;

		public int QuestProgress;
		public int QuestGoal;

		public bool IsCompleted
		{
			get
			{
				// Example: progress 5 with goal 5 is complete. A goal of 0 or less counts as
				// complete from the start.
				return QuestProgress >= QuestGoal;
			}
		}
	}
}
