using System;
using System.Collections;
using System.Collections.Generic;
using JellyTools.Extensions;
using PirateKings.Assets.Scripts.Framework.DataTypes.Store;
using PirateKings.Framework.DataTypes.PirateQuests;
using PirateKings.Framework.Services;
using RSG;
using UnityEngine;

namespace PirateKings.Assets.Scripts.Framework.Services
{
	public class FakePirateQuestsManager : IPirateQuestsManager
	{
		private const float FAKE_INITIALIZATION_DELAY = 1.5f;
		
		/// <summary>
		/// Holds the active quest for each type. It stays empty until LoadFakeQuests finishes, so
		/// earlier lookups return null or, through the indexer, throw.
		/// </summary>
		private readonly IDictionary<PirateQuestType, PirateQuest> _quests;

		private readonly IList<PirateQuest> _killerFakeQuests;
		private readonly IList<PirateQuest> _robberFakeQuests;
		private readonly IList<PirateQuest> _otherFakeQuests;

		/// <summary>
		/// Maps each quest type to its bank so skip and claim can draw replacements by type. The
		/// lists are the same instances as the three fields above, so a draw through either path
		/// shrinks the same bank.
		/// </summary>
		private readonly IDictionary<PirateQuestType, IList<PirateQuest>> _questBanksByType;
		
		public event Action BeginInitialize;
		public event Action<bool> Initialized;

		public event Action<PirateQuestType> BeginSkipQuest;
		public event Action<PirateQuestType, bool> EndSkipQuest;
		public event Action<PirateQuestType> BeginClaimReward;
		public event Action<PirateQuestClaimResult> EndClaimReward;

		public event Action<PirateQuestType, int, int> QuestProgress;
		public event Action<PirateQuestType> QuestComplete;

		public event Action CanSkipStateChanged;
		
		public FakePirateQuestsManager(ICoroutineService coroutineService, 
			CKMClient ckmClient)
		{
			_quests = new Dictionary<PirateQuestType, PirateQuest>();
			CoroutineService = coroutineService;

			// The banks are built only here and Initialize does not refill them, so a quest drawn
			// before a later Initialize call is never offered again.
			_killerFakeQuests = BuildFakeKillerQuestsBank();
			_robberFakeQuests = BuildFakeRobberQuestsBank();
			_otherFakeQuests = BuildFakeOtherQuestsBank();
			_questBanksByType = new Dictionary<PirateQuestType, IList<PirateQuest>>();
			
			_questBanksByType.Add(PirateQuestType.Killer, _killerFakeQuests);
			_questBanksByType.Add(PirateQuestType.Robber, _robberFakeQuests);
			_questBanksByType.Add(PirateQuestType.Other, _otherFakeQuests);

			CkmClient = ckmClient;
		}

		public PirateQuest GetQuestById(string id)
		{
			PirateQuest quest = null;
			
			// Scans only the active quests and returns null when none has the id, which includes
			// the time before loading finishes.
			foreach (PirateQuest q in _quests.Values)
			{
				if (q.QuestId == id)
				{
					quest = q;
					break;
				}
			}

			return quest;
		}

		public void Dispose()
		{
			UnsubscribeFromGameplayEvents();

			// Only these two events are cleared; handlers on every other event stay attached.
			BeginInitialize = null;
			Initialized = null;
			
			_quests.Clear();
			_killerFakeQuests.Clear();
			_robberFakeQuests.Clear();
			_otherFakeQuests.Clear();
		}

		public void Initialize()
		{
			// This is assigned directly rather than through SetCanSkip, so CanSkipStateChanged
			// does not fire, and the later SetCanSkip(true) in OnInitialized sees no change
			// either.
			CanSkipQuest = true;

			IsInitialized = false;
			IsInitializedSuccessfully = false;
			_quests.Clear();
			
			BeginInitialize.SafeInvoke();

			// The load runs as a coroutine, so Initialize returns before any quest is active, and
			// IsInitialized stays false until OnInitialized runs.
			CoroutineService.StartCoroutine(LoadFakeQuests(OnInitialized));

			CanSkipQuest = true;

			SubscribeToGameplayEvents();
		}

		private void SubscribeToGameplayEvents()
		{
			// Removing the handler before adding it keeps repeated Initialize calls from attaching
			// it twice.
			CkmClient.OnServerResponse -= OnServerResponse;
			CkmClient.OnServerResponse += OnServerResponse;
		}

		private void UnsubscribeFromGameplayEvents()
		{
			CkmClient.OnServerResponse -= OnServerResponse;
		}

		private void OnServerResponse(BaseServerResponse baseResponse)
		{
			ProgressAllQuests();
		}

		private void ProgressAllQuests()
		{
			foreach (PirateQuest q in _quests.Values)
			{
				// This is integer division, so a goal of 1000 adds 100 per response and a goal of
				// 1500 adds 150. Every bank quest starts with progress equal to its goal, so the
				// first response already lifts 1000 to 1100 and raises QuestComplete.
				var additionalProgress = q.QuestGoal / 10;
				MakePirateQuestProgress(q.Type, q.QuestProgress + additionalProgress);
			}
		}

		public void SkipQuest(PirateQuestType questType)
		{
			// A refused skip is reported through EndSkipQuest alone, without BeginSkipQuest.
			if (!CanSkipQuest)
			{
				EndSkipQuest.SafeInvoke(questType, false);
				return;
			}
			
			// Only Initialize sets the flag back to true, so after one skip every later skip fails
			// until the next Initialize. This also bypasses SetCanSkip, so CanSkipStateChanged
			// does not fire.
			CanSkipQuest = false;
			
			var questsBank = _questBanksByType[questType];
			SkipQuestInternal(questType, questsBank);
		}
		
		private void SkipQuestInternal(PirateQuestType questType, IList<PirateQuest> questsBank)
		{
			BeginSkipQuest.SafeInvoke(questType);
			
			PirateQuest replacementQuest;
			
			// When the bank is empty, the current quest stays active and the skip reports false.
			if (TryGetNextQuestFromList(out replacementQuest, questsBank))
			{
				_quests[questType] = replacementQuest;
				EndSkipQuest.SafeInvoke(questType, true);
			}
			else
			{
				EndSkipQuest.SafeInvoke(questType, false);
			}
		}
		
		public void ClaimQuestReward(PirateQuestType questType)
		{
			BeginClaimReward.SafeInvoke(questType);

			// The initial load must have finished first, because the dictionary indexer throws
			// KeyNotFoundException when the type has no active quest.
			var relatedQuest = _quests[questType];

			// A claim succeeds only when the quest is complete and its bank still holds a
			// replacement, and the result carries the old quest's reward in every case. The Other
			// bank starts with one quest, which the initial load draws, so claiming Other reports
			// false from then on.
			if (relatedQuest.IsCompleted)
			{
				PirateQuest replacementQuest;
				var questsBank = _questBanksByType[questType];
				
				if (TryGetNextQuestFromList(out replacementQuest, questsBank))
				{
					_quests[questType] = replacementQuest;
					var claimResult = new PirateQuestClaimResult(questType, true, relatedQuest.QuestReward);
					EndClaimReward.SafeInvoke(claimResult);
				}
				else
				{
					var claimResult = new PirateQuestClaimResult(questType, false, relatedQuest.QuestReward);
					EndClaimReward.SafeInvoke(claimResult);
				}
			}
			else
			{
				var claimResult = new PirateQuestClaimResult(questType, false, relatedQuest.QuestReward);
				EndClaimReward.SafeInvoke(claimResult);
			}
		}

		private IList<PirateQuest> BuildFakeKillerQuestsBank()
		{
			return new List<PirateQuest>()
			{
				new PirateQuest
				{
					QuestId = "1",
					Description = "Killer 1 Description",
					Name = "Killer 1",
					QuestGoal = 1000,
					QuestProgress = 1000,
					Type = PirateQuestType.Killer,
					QuestReward = new PirateQuestValuableAmountData{RewardType = RewardType.Cash, Amount = 100}
				},
				new PirateQuest
				{
					QuestId = "2",
					Description = "Killer 2 Description",
					Name = "Killer 2",
					QuestGoal = 1500,
					QuestProgress = 1500,
					Type = PirateQuestType.Killer,
					QuestReward = new PirateQuestValuableAmountData{RewardType = RewardType.Cash, Amount = 200}
				}
			};
		}

		private IList<PirateQuest> BuildFakeRobberQuestsBank()
		{
			return new List<PirateQuest>()
			{
				new PirateQuest
				{
					QuestId = "3",
					Description = "Robber 1 Description",
					Name = "Robber 1",
					QuestGoal = 1000,
					QuestProgress = 1000,
					Type = PirateQuestType.Robber,
					QuestReward = new PirateQuestValuableAmountData{RewardType = RewardType.Spin, Amount = 100}
				},
				new PirateQuest
				{
					QuestId = "4",
					Description = "Robber 2 Description",
					Name = "Robber 2",
					QuestGoal = 1000,
					QuestProgress = 1000,
					Type = PirateQuestType.Robber,
					QuestReward = new PirateQuestValuableAmountData{RewardType = RewardType.Spin, Amount = 100}
				}
			};
		}

		private IList<PirateQuest> BuildFakeOtherQuestsBank()
		{
			return new List<PirateQuest>()
			{
				new PirateQuest
				{
					QuestId = "5",
					Description = "Other 5 Description",
					Name = "Other 5",
					QuestGoal = 1000,
					QuestProgress = 1000,
					Type = PirateQuestType.Other,
					QuestReward = new PirateQuestValuableAmountData{RewardType = RewardType.DailyCoin, Amount = 100}
				}
			};
		}

		/// <summary>
		/// Success is marked unconditionally, because the load path here has no failure outcome.
		/// </summary>
		private void OnInitialized()
		{
			IsInitialized = true;
			IsInitializedSuccessfully = true;
			Initialized.SafeInvoke(IsInitializedSuccessfully);
			SetCanSkip(true);
		}

		private void SetCanSkip(bool canSkip)
		{
			// CanSkipStateChanged fires only when the value actually changes.
			var oldSkipState = CanSkipQuest;
			CanSkipQuest = canSkip;
			
			if (oldSkipState != CanSkipQuest)
			{
				CanSkipStateChanged.SafeInvoke();
			}
		}

		private IEnumerator LoadFakeQuests(Action callback)
		{
			// Pauses for a fixed 1.5 seconds before the quests appear.
			yield return new WaitForSeconds(FAKE_INITIALIZATION_DELAY);
			
			PirateQuest killerQuest;
			TryGetNextQuestFromList(out killerQuest, _killerFakeQuests);
			// Add throws on a key that already exists, which is why Initialize clears _quests
			// before starting this coroutine. If a bank is empty, the draw yields null and null is
			// stored for that type.
			_quests.Add(PirateQuestType.Killer, killerQuest);
			
			PirateQuest robberQuest;
			TryGetNextQuestFromList(out robberQuest, _robberFakeQuests);
			_quests.Add(PirateQuestType.Robber, robberQuest);
			
			PirateQuest otherQuest;
			TryGetNextQuestFromList(out otherQuest, _otherFakeQuests);
			_quests.Add(PirateQuestType.Other, otherQuest);

			callback.SafeInvoke();
		}
		

		public PirateQuest GetQuestByType(PirateQuestType type)
		{
			PirateQuest quest;
			// TryGetValue leaves quest null for a type not yet loaded, so KillerQuest, RobberQuest
			// and OtherQuest return null before loading.
			_quests.TryGetValue(type, out quest);
			return quest;
		}

		private bool TryGetNextQuestFromList(out PirateQuest quest, IList<PirateQuest> targetList)
		{
			if (targetList.Count <= 0)
			{
				quest = null;
				return false;
			}
			
			// With int arguments the upper bound is excluded, so a bank of 2 yields index 0 or 1.
			// RemoveAt then takes the chosen quest out of the bank so it cannot be drawn twice.
			int index = UnityEngine.Random.Range(0, targetList.Count);
			quest = targetList[index];
			targetList.RemoveAt(index);
			return true;
		}

		private void MakePirateQuestProgress(PirateQuestType type, int newProgress)
		{
			var quest = GetQuestByType(type);
			quest.QuestProgress = newProgress;

			// The progress event fires on every call, before the completion check. QuestComplete
			// fires on every call that is at or above the goal, not only the first time the goal
			// is crossed.
			QuestProgress.SafeInvoke(type, newProgress, quest.QuestGoal);

			if (quest.QuestProgress >= quest.QuestGoal)
			{
				QuestComplete.SafeInvoke(quest.Type);
			}
		}

		private int GetCompletedQuestsAmount()
		{
			// Returns 0 before the initial load fills _quests.
			if (_quests == null || _quests.Count == 0)
			{
				return 0;
			}

			int completedQuests = 0;
			
			foreach (PirateQuest q in _quests.Values)
			{
				if (q.IsCompleted)
				{
					completedQuests++;
				}
			}

			return completedQuests;
		}

		private bool IsInitializedSuccessfully { get; set; }
		public bool CanSkipQuest { get; private set; }
		private CKMClient CkmClient { get; set; }
		private ICoroutineService CoroutineService { get; set; }		
		public bool IsInitialized { get; private set; }
		public PirateQuest KillerQuest => GetQuestByType(PirateQuestType.Killer);
		public PirateQuest RobberQuest => GetQuestByType(PirateQuestType.Robber);
		public PirateQuest OtherQuest => GetQuestByType(PirateQuestType.Other);
		public int CompletedQuestsAmount => GetCompletedQuestsAmount();
	}
}
