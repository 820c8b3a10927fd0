/*
 * Runs a pick-until-fail egg mini-game. Each egg the player breaks takes the next prepared result
 * from MiniGameData, adds its value to the score and counts as a good or failed pick. The game
 * ends through a promise chain that races two polled conditions: three fails or ten good picks.
 * Whichever resolves first leads to revealing the unclicked eggs with the remaining results, a
 * hold, a bar-hide animation, and then the played signal and analytics. Every timed step runs on
 * _promiseTimer, which only advances from Update.
 */
using System.Collections.Generic;
using PirateKings.Assets.Scripts.Managers.Analytics;
using PirateKings.Framework.DataTypes.MiniGames.PickUntilFail;
using PirateKings.Framework.DTOs.MiniGames;
using PirateKings.Framework.Root;
using PirateKings.Framework.Signals.MiniGames;
using PirateKings.Framework.Views.MiniGames;
using PirateKings.MiniGames;
using RSG;
using UnityEngine;
using strange.extensions.mediation.impl;

namespace PirateKings.Framework.Mediators.MiniGames
{
	public class EasterMiniGameMediator : Mediator
	{
		/// <summary>
		/// The number of fails that ends the game.
		/// </summary>
		private const int MAX_FAILS = 3;
		/// <summary>
		/// The number of good picks that ends the game even with fails to spare.
		/// </summary>
		private const int LUCKY_STREAK = 10;
		/// <summary>
		/// Loops index View.EggItemViews from 0 up to this value, so the view needs at least this
		/// many eggs.
		/// </summary>
		private const int TOTAL_EGGS_AMOUNT = 15;
		private const float DISPLAY_RESULTS_HOLD_TIME = 3.5f;
		private const float HIDE_BAR_DELAY_TIME = 0.1f;
		private const float DELAY_UNTIL_REVEAL = 0f;
		/// <summary>
		/// Polled waits and timed delays resolve only when Update advances this timer.
		/// </summary>
		private readonly PromiseTimer _promiseTimer = new PromiseTimer();
		private int _totalFailedPicks;
		private int _totalGoodPicks;
		private long _currentScore;
		private int _wheelBetMultiplier;

		[Inject]
		public EasterMiniGameView View { get; set; }

		[Inject]
		public PickUntilFailMiniGamePlayedSignal PickUntilFailMiniGamePlayedSignal { get; set; }

		[Inject]
		public MiniGamePickUntilFailData MiniGameData { get; set; }

		public override void OnRegister()
		{
			base.OnRegister();
			SubscribeToEvents();
			ResetGame();

			// The multiplier is shown in the view and also kept for the end-of-game analytics.
			_wheelBetMultiplier = MiniGameData.WheelBetMultiplier;
			View.Set(_wheelBetMultiplier);

			StartGame();
		}

		public override void OnRemove()
		{
			UnsubscribeFromEvents();
			base.OnRemove();
		}

		private void SubscribeToEvents()
		{
			View.OnViewEggClick += OnEggClick;
		}

		private void UnsubscribeFromEvents()
		{
			View.OnViewEggClick -= OnEggClick;
		}

		private void ResetGame()
		{
			for (var i = 0; i < TOTAL_EGGS_AMOUNT; i++)
			{
				View.EggItemViews[i].Reset();
			}

			View.ResetScore();
			_currentScore = 0;
		}

		private void StartGame()
		{
			_totalFailedPicks = 0;
			_totalGoodPicks = 0;

			// Both counters are zeroed before the race starts, so neither condition is already
			// met. For example, 2 fails and 9 good picks keep the game running, and the next pick
			// of either kind ends it.
			Promise.Race(MaxFailsReached(), GotLuckyStreak()).Then(() => DelayRemainingEggsRevealing()).Then(() => RevealRemainingEggs()).Then(() => HoldDisplay()).Then(() => HideBar()).Done(() => FinishGame());
		}

		private void OnEggClick(int eggIndex)
		{
			// Clicks are ignored once the prepared click results are used up.
			if (!MiniGameData.HasClickResults())
			{
				return;
			}

			if (eggIndex >= TOTAL_EGGS_AMOUNT)
			{
				return;
			}

			View.EggItemViews[eggIndex].DisableButton();

			var result = MiniGameData.GetNextClickResult();

			if (result.IsFail)
			{
				_totalFailedPicks++;
				AudioManager.Instance.PlayFX(AudioManager.SoundFXType.EasterMiniGameEggBreaksWithBunny);
				View.PlayLifeLostAnimation(_totalFailedPicks);
			}
			else
			{
				_totalGoodPicks++;
				AudioManager.Instance.PlayFX(AudioManager.SoundFXType.EasterMiniGameEggBreaksWithCash);
				// Animates from the old score to the new one; for example, a score of 200 plus a
				// result of 50 runs from 200 to 250.
				View.ConsumeCashAnimation(_currentScore, _currentScore + result.Result, eggIndex);
			}

			View.EggItemViews[eggIndex].PopupItem(false, result.IsFail, result.Result);
			// The result is added to the score for fails as well as for good picks.
			_currentScore += result.Result;
		}

		private IPromise MaxFailsReached()
		{
			// WaitWhile checks the predicate on each timer update and resolves once it turns
			// false, here at the third fail.
			return _promiseTimer.WaitWhile(t => _totalFailedPicks < MAX_FAILS);
		}

		private IPromise GotLuckyStreak()
		{
			return _promiseTimer.WaitWhile(t => _totalGoodPicks < LUCKY_STREAK);
		}

		private IPromise RevealRemainingEggs()
		{
			AudioManager.Instance.PlayFX(AudioManager.SoundFXType.EasterMiniGameGameOver);

			for (var i = 0; i < TOTAL_EGGS_AMOUNT; i++)
			{
				if (View.EggItemViews[i].WasClicked)
				{
					continue;
				}

				// Remaining results are used in egg order, one per unclicked egg.
				var result = MiniGameData.GetNextRemainingResult();
				if (result != null)
				{
					View.EggItemViews[i].PopupItem(true, result.IsFail, result.Result);
				}
				else
				{
					// A missing result is logged, that egg stays hidden, and revealing continues
					// with the next egg.
					const string exceptionMessage = "Minigame remaining results discrepancy (MiniGameManager.PickUntilFailData remaining result is null";
					Debugger.Log(exceptionMessage, Debugger.LogLevelType.Error);
				}
			}

			// The reveals are only started here, so the promise is already resolved and the chain
			// moves straight on to HoldDisplay.
			return Promise.Resolved();
		}

		private IPromise HoldDisplay()
		{
			return _promiseTimer.WaitFor(DISPLAY_RESULTS_HOLD_TIME);
		}

		private IPromise DelayRemainingEggsRevealing()
		{
			return _promiseTimer.WaitFor(DELAY_UNTIL_REVEAL);
		}

		private IPromise HideBar()
		{
			View.HideBarAnimation();
			return _promiseTimer.WaitFor(HIDE_BAR_DELAY_TIME);
		}

		private IPromise FinishGame()
		{
			PickUntilFailMiniGamePlayedSignal.Dispatch();
			LogMiniGameEnd();

			return Promise.Resolved();
		}

		private void LogMiniGameEnd()
		{
			// Cash is the only prize recorded; it is keyed by the prize type's name and worth the
			// final score.
			var prize = new Dictionary<string, long>
			{
				{ AnalyticsManager.PrizeType.Cash.ToString(), _currentScore }
			};

			var data = new MiniGameEndData(AnalyticsMinGameType.MGPUF, AnalyticsMinGameName.Easter, _totalGoodPicks, _totalFailedPicks, TOTAL_EGGS_AMOUNT, _wheelBetMultiplier, prize);
			AnalyticsManager.LogMiniGameEnd(data);
		}

		protected void Update()
		{
			// Without this per-frame tick no promise wait resolves, so the game never reaches
			// FinishGame.
			_promiseTimer.Update(Time.deltaTime);
		}
	}
}
