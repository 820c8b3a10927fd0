/*
 * Exposes quests that can be looked up by type or by id, with three of them also available as
 * named properties. Initialize, SkipQuest and ClaimQuestReward each have a Begin event and an
 * ending event that carries the outcome. QuestProgress, QuestComplete and CanSkipStateChanged
 * report changes that happen in between.
 */
using System;
using PirateKings.Framework.DataTypes.PirateQuests;

namespace PirateKings.Assets.Scripts.Framework.Services
{
	public interface IPirateQuestsManager
	{
		event Action BeginInitialize;
		event Action<bool> Initialized;
		event Action<PirateQuestType> BeginSkipQuest;
		event Action<PirateQuestType, bool> EndSkipQuest;
		event Action<PirateQuestType> BeginClaimReward;
		event Action<PirateQuestClaimResult> EndClaimReward;
		event Action<PirateQuestType, int, int> QuestProgress;
		event Action<PirateQuestType> QuestComplete;
		event Action CanSkipStateChanged;

		void Initialize();
		void SkipQuest(PirateQuestType questType);
		void ClaimQuestReward(PirateQuestType questType);
		PirateQuest GetQuestByType(PirateQuestType questType);
		PirateQuest GetQuestById(string id);
		PirateQuest KillerQuest { get; }
		PirateQuest RobberQuest { get; }
		PirateQuest OtherQuest { get; }
		bool CanSkipQuest { get; }
		bool IsInitialized { get; }
		int CompletedQuestsAmount { get; }
	}
}
