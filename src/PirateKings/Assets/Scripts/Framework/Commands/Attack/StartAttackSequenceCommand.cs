/*
 * Starts a raid on another player's island after a wheel spin that returned an attack target.
 * Execute keeps the command open and runs a promise chain. PrepareForAttack stages the target
 * island and shared state synchronously. The cannon is then shown and loaded, and the scene
 * transitions to the attack view. OnReachedEnemyIsland then waits in a coroutine until
 * OtherPlayerIslandManager reports the view island loaded. Input is fully locked during
 * preparation, and the completion handlers unlock it.
 */
using System;
using System.Collections;
using PirateKings.Assets.Scripts.Managers;
using PirateKings.Framework.Services;
using PirateKings.Game.Events;
using PirateKings.Game.MyPirateAvatar.Inventory;
using PirateKings.Input;
using RSG;
using strange.extensions.command.impl;
using UnityEngine;

namespace PirateKings.Assets.Scripts.Framework.Commands.Attack
{
	public class StartAttackSequenceCommand : Command
	{
		[Inject]
		public ICoroutineService CoroutineService { get; set; }

		[Inject]
		public OtherPlayerIslandManager OtherPlayerIslandManager { get; set; } 

		[Inject]
		public IPirateKingsGameplayEventBus PirateKingsGameplayEventBus { get; set; }

		[Inject]
		public IPirateAvatarsInventory PirateAvatarsInventory { get; set; }

		[Inject]
		public IWheelBetsController WheelBetsController { get; set; }

		private readonly SpinWheelResponse _spinWheelResponseResult;

		/// <summary>
		/// Writes the disconnection flag onto the shared AttackManager when the command is
		/// constructed, before Execute runs.
		/// </summary>
		public StartAttackSequenceCommand(SpinWheelResponse result, bool forcedAfterDisconnection)
		{
			_spinWheelResponseResult = result;
			AttackManager.Instance.ForcedAfterDisconnection = forcedAfterDisconnection;
		}

		public override void Execute()
		{
			// Retain keeps the command alive after Execute returns; the chain ends it through
			// Release in DoneSuccess or Fail in DoneFail.
			Retain();
			
			// Each step starts only after the previous promise resolves; a rejection, such as the
			// one PrepareForAttack returns for a missing target, skips the remaining Then steps
			// and reaches DoneFail.
			PrepareForAttack()
				.Then(() => CannonAnimations.Instance.ShowCannon())
				.Then(() => CannonAnimations.Instance.PlayCannonLoad())
				.Then(() => TransitionManager.Instance.TransitionPromised(TransitionManager.TransitionState.Attack, TransitionManager.TransitionTrigger.None))
				.Then(OnReachedEnemyIsland)
				.Catch(DoneFail)
				.Done(DoneSuccess);
		}

		private void DoneSuccess()
		{
			// Replaces the full lock taken in PrepareForAttack with a GUI-only lock while the
			// player chooses a target.
			UnlockInput();
			LockGuiInput();
			Release();
		}
		
		private void DoneFail(Exception e)
		{
			// The exception may be null; input is still unlocked and the command still fails.
			if (e != null)
			{
				Debugger.Log(e.Message, Debugger.LogLevelType.Error);
			}
			
			UnlockInput();
			Fail();
		}

		private void LockAllInput()
		{
			AttackManager.Instance.LockInput(InputMode.None, "Begin Attack Sequence");
		}

		private void LockGuiInput()
		{
			AttackManager.Instance.LockInput(InputMode.GuiOnly, "User chooses target");
		}
		
		private void UnlockInput()
		{
			AttackManager.Instance.UnlockInput();
		}
		
		private IPromise PrepareForAttack()
		{
			IslandManager.Instance.AttackIsland.gameObject.SetActive(true);

			// Every step below needs both the island layout and the target player; if either is
			// missing, a server-error popup is shown and the chain is rejected.
			if (_spinWheelResponseResult.RandomAttackIsland == null || _spinWheelResponseResult.RandomAttackTarget == null)
			{
				UnityEngine.Debug.LogError("Island is null");
				GUIManager.Instance.ShowSimpleTextPopup(SimpleTextPopup.MessageTextType.ServerError, false, 2f);
				return Promise.Rejected(new Exception("Island is null"));
			}

			IslandManager.Instance.AttackIsland.Type = Island.IslandType.AttackIsland;

			// Both flags are cleared before the island load starts. FinishAttackBeginSequence
			// later sets DidReachIslandView and polls ViewIslandLoaded, so a true value left from
			// an earlier attack would end that wait at once.
			OtherPlayerIslandManager.DidReachIslandView = OtherPlayerIslandManager.ViewIslandLoaded = false;
			CoroutineService.StartCoroutine(OtherPlayerIslandManager.ChangeIslandState(useViewState: true, updateLivesInIslandTitle: true));
			IslandManager.Instance.AttackIsland.Shield.HideShield();
			LockAllInput();
			OtherPlayerIslandManager.CurrentPlayer = _spinWheelResponseResult.RandomAttackTarget;
			OtherPlayerIslandManager.RandomIsland = _spinWheelResponseResult.RandomAttackIsland;
			// A CompareTo result of 0 marks a target whose island equals the player's own island
			// object.
			AttackManager.Instance.IsTargetHasTheSameIsland =
				_spinWheelResponseResult.RandomAttackIsland.CompareTo(IslandManager.Instance.PlayerIsland.IslandObject) == 0;

			// Item loading runs as a coroutine and is not awaited; this method resolves
			// immediately, and the wait happens in FinishAttackBeginSequence.
			CoroutineService.StartCoroutine(IslandManager.Instance.AttackIsland.SetItems(_spinWheelResponseResult.RandomAttackIsland,
				OtherPlayerIslandManager.OnLoadedIslandItems));

			PirateKingsGameplayEventBus.ReportAttackSequenceStarted(_spinWheelResponseResult.RandomAttackTarget.PirateAvatar);

			var attackedPirateAvatar = PirateAvatarsInventory[_spinWheelResponseResult.RandomAttackTarget.PirateAvatar];
			attackedPirateAvatar.GetIconsVisualDataAsync((resultType, visualData) => IslandManager.Instance.AttackIsland.SetFlag(visualData.PirateFlagTexture));

			AttackManager.Instance.SetNewTarget(_spinWheelResponseResult.RandomAttackTarget);

			//delete unused assets
			Resources.UnloadUnusedAssets();

			//Update Revenge list
			AttackMenu.Instance.UpdateRevengeList(_spinWheelResponseResult.RandomAttackTarget, _spinWheelResponseResult.RevengeList);

			Wheel.Instance.SetButtonVisibility(false);
			CannonAnimations.Instance.SetCannonMultiplierIndicator(WheelBetsController.CurrentBetMultiplier);
			
			return Promise.Resolved();
		}

		private IPromise OnReachedEnemyIsland()
		{
			Promise promise = new Promise();
			CoroutineService.StartCoroutine(FinishAttackBeginSequence(promise));
			return promise;
		}

		private IEnumerator FinishAttackBeginSequence(Promise onCompletedPromise)
		{
			OtherPlayerIslandManager.DidReachIslandView = true;

			// Places the loading icon at the GUI projection of a point 4 world units above the
			// cannon; for example, a cannon at (10, 0, 5) puts it at the projection of (10, 4, 5).
			LoadingIcon.Instance.Show(CameraManager.WorldPointToGUIPoint(CannonAnimations.Instance.transform.position + Vector3.up * 4));

			// Polls once per frame and shows the island load progress until ViewIslandLoaded turns
			// true; the chain cannot continue before then.
			while (!OtherPlayerIslandManager.ViewIslandLoaded)
			{
				LoadingIcon.Instance.ShowPercent(IslandManager.Instance.AttackIsland.GetIslandLoadProgress());
				yield return new WaitForEndOfFrame();
			}

			LoadingIcon.Instance.Hide();
			CoroutineService.StartCoroutine(AttackButtons.Instance.SetAttackButtonsVisibility(show: true));

			// Resolving lets the chain in Execute reach its completion handlers.
			onCompletedPromise.Resolve();
		}
	}
}
