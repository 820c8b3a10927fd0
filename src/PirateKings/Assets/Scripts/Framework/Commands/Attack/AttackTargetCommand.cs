/*
 * Runs one cannon attack on a single item of the island being attacked, from the server request
 * through the animation to the result popup. Execute locks input, and AttackRequest picks the
 * server call by target type and returns a promise that the client callback resolves.
 * HandleAttackResponse checks the reply, and ExecuteAttack then chains promise-wrapped coroutines:
 * rotate the cannon, play the shot, rotate back, show the popup. _attackResponse and
 * _currentTarget are set by the request and response steps and read by every later step, so those
 * steps must run in that order. Connection failure, session expiry and a changed victim island end
 * the shot sequence early, while closing the result popup returns the player to the wheel.
 */
using System;
using PirateKings.Assets.Scripts.Framework.Commands;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using RSG;
using UnityEngine;
using PirateKings.Input;
using PirateKings.Framework.DataTypes.Tournaments;
using PirateKings.Assets.Scripts.Framework.DataTypes.Powerups.ConcretePowerups;
using PirateKings.Assets.Scripts.Framework.Helpers;

namespace PirateKings.Assets.Scripts.Framework.Commands.Attack {

	/// <summary>
	/// A StrangeIoC command built with the target item type; its injected services are filled
	/// before Execute runs.
	/// </summary>
	public class AttackTargetCommand : strange.extensions.command.impl.Command {
	    private const string SHOOT_ANIMATION = "Fire";
	    /// <summary>
	    /// Passed to AnalyticsManager.AddEarnings when the ball hits, independent of the gold in
	    /// the server reply.
	    /// </summary>
	    private const int ATTACK_HIT_GOLD_REWARD = 300000;
	    /// <summary>
	    /// Passed to AnalyticsManager.AddEarnings when the target's shield blocks the ball.
	    /// </summary>
	    private const int ATTACK_BLOCK_GOLD_REWARD = 100000;

		/// <summary>
		/// Item type sent to the server and used as the index into the attack island to find the
		/// item container to animate.
		/// </summary>
		private readonly IslandItemType _targetItem;

	    /// <summary>
	    /// Set by HandleAttackResponse before its null checks, then cleared on connection failure,
	    /// on a changed victim island and when the result popup closes.
	    /// </summary>
	    private AttackResponse _attackResponse;
	    /// <summary>
	    /// Captured from AttackManager.CurrentTarget when the request is sent, so later steps use
	    /// that player even if the manager's target changes.
	    /// </summary>
	    private SimplePlayer _currentTarget;

	    [Inject]
		public PirateKings.Framework.Services.ICoroutineService CoroutineService { get; set; }

		[Inject]
		public CKMClient CkmClient { get; set; }
		[Inject]
		public PirateKings.Managers.Friends.IFriendsManager FriendsManager { get; set; }
		[Inject]
		public PirateKings.Assets.Scripts.Managers.OtherPlayerIslandManager OtherPlayerIslandManager { get; set; }
		[Inject]
		public PirateKings.Framework.Services.IPowerupManager PowerupManager { get; set; }

        [Inject]
        public PirateKings.Framework.Services.IPopupManager PopupManager { get; set; }

        [Inject]
        public PirateKings.Input.ILegacyInputManager InputManager { get; set; }

        [Inject]
        public PirateKings.Facebook.IPirateKingsFacebook PirateKingsFacebook { get; set; }

		[Inject]
		public PirateKings.Game.Events.IPirateKingsAnimationsEventBus AnimationsEventBus { get; set; }

        [Inject]
        public IActionPopupManager ActionPopupManager { get; set; }

        [Inject]
        public PirateKings.Assets.Scripts.Framework.Services.AttackFxManager AttackFxManager { get; set; }
	    
		public AttackTargetCommand(IslandItemType targetItem) {
			_targetItem = targetItem;
		}

		public override void Execute() {
			// Keeps the command alive after Execute returns, because the attack finishes
			// asynchronously; DoneSuccess releases it.
			Retain();

		    var attackManager = JellySingletonHolder<AttackManager, AttackManager>.Instance;

            // Clears any existing input lock before taking one labelled for the attack, so input
            // stays blocked while the request and animation run.
            attackManager.UnlockInput();
			attackManager.LockInput(InputMode.None, "Cannon attack");

			// A rejected request or a failed response check goes to DoneFail, which restores the
			// loader, input and attack buttons.
			AttackRequest()
				.Then(response => HandleAttackResponse(response))
				.Catch(DoneFail)
				.Done(ExecuteAttack);
		}

		private void ExecuteAttack()
		{
			// The loader shown in AttackRequest stays up until the response has been checked.
			HideLoader();

			// Each stage returns a promise that resolves when its coroutine finishes, so the
			// stages play strictly one after another; the array holds only the cannon rotation.
			Promise.All(new[] { RotateCannon() })
			    .Then(() => StartAttackTargetSequence())
				.Then(() => ResetCannonRotation())
				.Then(() => ShowAttackResult())
				.Done(DoneSuccess);
		}

        private void ShowLoader() {
            PopupManager.ShowLoader();
		}
		private void HideLoader() {
            PopupManager.HideLoader();
		}
	    
		private void DoneSuccess() {
			Release();
		}

		/// <summary>
		/// Undoes what AttackRequest set up: hides the loader, unlocks input and shows the attack
		/// buttons again.
		/// </summary>
		private void DoneFail(Exception e)
		{
			// e may be null, in which case nothing is logged but the cleanup still runs.
			if (e != null) 
				Debugger.Log(e.Message, Debugger.LogLevelType.Error);
			HideLoader();

			var attackManager = JellySingletonHolder<AttackManager, AttackManager>.Instance;
			var attackButtons = JellySingletonHolder<AttackButtons, AttackButtons>.Instance;
			attackManager.UnlockInput();
			CoroutineService.StartCoroutine(attackButtons.SetAttackButtonsVisibility(true));
		}

	    /// <summary>
	    /// Turns the shot coroutine into a promise; the coroutine resolves it at its end, and the
	    /// early-exit branches return without resolving it, so the later stages do not run.
	    /// </summary>
	    private IPromise StartAttackTargetSequence() {
	        var promise = new Promise();
			CoroutineService.StartCoroutine(PlayAttackTargetSequence(promise));
	        return promise;
	    }

        /// <summary>
        /// Target type decides which server call is made; each call gets onCompletedPromise.Resolve
        /// as its callback, so the promise settles when the client reports back.
        /// </summary>
        private IPromise<AttackResponse> AttackRequest() {
            var attackManager = JellySingletonHolder<AttackManager, AttackManager>.Instance;
            var attackButtons = JellySingletonHolder<AttackButtons, AttackButtons>.Instance;

            var onCompletedPromise = new Promise<AttackResponse>();
            _currentTarget = attackManager.CurrentTarget;

            SimplePlayer.SimplePlayerType targetType;

			// Membership in the friends list overrides the player's own type, so a friend who is
			// also a revenge or random target is attacked through AttackFriend.
			if (FriendsManager.Friends.Contains(_currentTarget)) {
				targetType = SimplePlayer.SimplePlayerType.Friend;
			}
			else {
				targetType = _currentTarget.PlayerType;
			}

            ShowLoader();
            switch (targetType) {
                case SimplePlayer.SimplePlayerType.Random:
                    // The random-attack achievement is reported when the request is sent, before
                    // any reply arrives.
                    CkmClient.AttackRandom(_targetItem, onCompletedPromise.Resolve);
		               AchievementManager.OnAttackRandom(attackManager.IsTargetHasTheSameIsland);
                    break;
                case SimplePlayer.SimplePlayerType.Friend:
                    CkmClient.AttackFriend(_currentTarget.SecretKey, _targetItem, onCompletedPromise.Resolve);
                    break;
                case SimplePlayer.SimplePlayerType.Revenge:
                    // Revenge attacks are addressed by OtherPlayerIslandManager.RevengeIndex
                    // rather than by the target's key.
                    CkmClient.AttackRevenge(OtherPlayerIslandManager.RevengeIndex, _targetItem, onCompletedPromise.Resolve);
                    break;
                default:
                    // Any other type settles the promise as rejected at once, which sends the
                    // chain to DoneFail.
                    onCompletedPromise.Reject(new ArgumentException("Unknown attack target type: " + targetType));
                    break;
            }

			JellyTools.JellyServiceLocator.TraceLogManager.WriteEntry("Attacking: " + _targetItem, "Main");

	        // Buttons are hidden while the request is pending; DoneFail and the connection-failure
	        // branch show them again.
	        CoroutineService.StartCoroutine(attackButtons.SetAttackButtonsVisibility(false));

	        return onCompletedPromise;
	    }

		/// <summary>
		/// A rejected promise here skips the rest of the chain in Execute and reaches DoneFail; a
		/// resolved one lets the attack animation start.
		/// </summary>
		private IPromise HandleAttackResponse(AttackResponse attackResponse) {
			_attackResponse = attackResponse;

			if (attackResponse == null) {
				Debugger.Log("attackResponse is null!", Debugger.LogLevelType.Error);
				return Promise.Rejected(new Exception("attackResponse is null!"));
			}

			if (attackResponse.PlayerState == null) {
				Debugger.Log("attackResponse.PlayerState is null!", Debugger.LogLevelType.Error);
				return Promise.Rejected(new Exception("attackResponse.PlayerState is null!"));
			}

			// Gold is logged through GetGoldGained, so a multiplied attack logs the multiplied
			// amount.
			JellyTools.JellyServiceLocator.TraceLogManager.WriteEntry("Attack complete:    gained gold: " + GetGoldGained(attackResponse) + ",    new amount: " + attackResponse.PlayerState.Cash, "Main");

			return Promise.Resolved();
		}

	    /// <summary>
	    /// A result other than Shield counts as successful; the island counts as destroyed when it
	    /// has no items left; the avatar match compares the target's and the player's avatars
	    /// ignoring case.
	    /// </summary>
	    private void ProccessAchievements(Island victimIsland)
	    {
	        bool isAttackSuccessful = !(_attackResponse.Result == AttackResult.Shield);
	        bool isTargetIslandDestroyed = !victimIsland.HasItems;
			bool isPirateAvatar = _currentTarget.PirateAvatar.Equals(JellySingletonHolder<GameManager, GameManager>.Instance.PlayerMetadata.PirateAvatar, StringComparison.InvariantCultureIgnoreCase);
	        AchievementManager.OnAttack (isAttackSuccessful, isTargetIslandDestroyed, isPirateAvatar);
	    }

		/// <summary>
		/// The promise is optional so the coroutine can also be awaited directly with yield, as the
		/// early-exit branches do; yaw 180 with zero pitch is the rest pose that
		/// PlayRotateCannonAnimation turns away from.
		/// </summary>
		private IEnumerator PlayResetCannonRotationAnimation(Promise onCompletedPromise = null) {
			JellySingletonHolder<AudioManager, AudioManager>.Instance.PlayFX(AudioManager.SoundFXType.AttackCannonRotate);

			Hashtable htTween = new Hashtable();
			htTween["islocal"] = true;
			htTween["time"] = 0.5f;
			htTween["rotation"] = new Vector3(0f, 180f, 0f);
			iTween.RotateTo(JellySingletonHolder<CannonAnimations, CannonAnimations>.Instance.gameObject, htTween);
			// The wait matches the 0.5 s tween time, so the promise resolves when the rotation is
			// complete.
			yield return new WaitForSeconds(0.5f);

			if (onCompletedPromise != null) {
				onCompletedPromise.Resolve();
			}
		}

		/// <summary>
		/// Called by the result popup when it closes; the shield faded in on a block is faded out
		/// before the island is left.
		/// </summary>
		private void OnResultPopupClosed()
		{
			if (_attackResponse.Result == AttackResult.Shield) {
				CoroutineService.StartCoroutine(JellySingletonHolder<IslandManager, IslandManager>.Instance.AttackIsland.Shield.FadeShield(false));
			}

			_attackResponse = null;

			JellySingletonHolder<IslandManager, IslandManager>.Instance.AttackIsland.HideAvatar();
			JellySingletonHolder<AttackManager, AttackManager>.Instance.UnlockInput();
			// Input is held at InputMode.None here, and ReturnToWheel then unlocks it as its first
			// step.
			JellySingletonHolder<AttackManager, AttackManager>.Instance.LockInput(InputMode.None, "Result Popup Closed");
			ReturnToWheel();
		}

		private void ReturnToWheel()
		{
			JellySingletonHolder<AttackManager, AttackManager>.Instance.UnlockInput();
            // DeactivateDoubleHitPowerup is passed to the wheel transition as a callback.
            CoroutineService.StartCoroutine(JellySingletonHolder<TransitionManager, TransitionManager>.Instance.TransitionTo(TransitionManager.TransitionState.Wheel, TransitionManager.TransitionTrigger.None, DeactivateDoubleHitPowerup));
			JellySingletonHolder<IWheel, Wheel>.Instance.SetButtonVisibility(true);
			JellySingletonHolder<AudioManager, AudioManager>.Instance.PlayFX(AudioManager.SoundFXType.AttackReturn);
			// Resets the attack island to a view island once the attack is over.
			JellySingletonHolder<IslandManager, IslandManager>.Instance.AttackIsland.Type = Island.IslandType.ViewIsland;
		}

		private IPromise RotateCannon() {
			var promise = new Promise();
			CoroutineService.StartCoroutine(PlayRotateCannonAnimation(promise));
			return promise;

		}

		/// <summary>
		/// Aims the cannon at the target item: the yaw offset is the unsigned angle between the
		/// camera's forward and the direction to the item, signed by comparing x components.
		/// </summary>
		private IEnumerator PlayRotateCannonAnimation(Promise onCompletedPromise) {
			Island victimIsland = JellySingletonHolder<IslandManager, IslandManager>.Instance.AttackIsland;
			ItemContainer item = victimIsland[_targetItem];
			var itemTransform = item.Sprite.transform;

			CannonAnimations cannon = JellySingletonHolder<CannonAnimations, CannonAnimations>.Instance;

			var cam = Camera.main.transform;
			var camForward = cam.forward;
			var delta = itemTransform.position - cam.position;
			// Vector3.Angle is always between 0 and 180 degrees, so the sign must come from
			// elsewhere.
			var angle = Vector3.Angle(delta, camForward);

			JellySingletonHolder<AudioManager, AudioManager>.Instance.StopFXLoop();
			JellySingletonHolder<AudioManager, AudioManager>.Instance.PlayFX(AudioManager.SoundFXType.AttackSparksBlowOut);
			JellySingletonHolder<AudioManager, AudioManager>.Instance.PlayFX(AudioManager.SoundFXType.AttackCannonRotate);

			Hashtable htTween = new Hashtable();
			htTween["islocal"] = true;
			htTween["time"] = 0.5f;
			// Example: an item straight ahead gives angle 0 and yaw 180; an item 20° off whose
			// normalized x exceeds the camera's forward x gives yaw 200, otherwise 160; pitch is
			// always 30.
			htTween["rotation"] = new Vector3(30f, 180f + angle * (delta.normalized.x > camForward.x ? 1 : -1), 0f);
			iTween.RotateTo(cannon.gameObject, htTween);

			yield return new WaitForSeconds(0.5f);

			onCompletedPromise.Resolve();
		}

		/// <summary>
		/// Plays the shot from the stored response; the three early exits come before any gold,
		/// analytics or ball movement.
		/// </summary>
		private IEnumerator PlayAttackTargetSequence(Promise onCompletedPromise) {
			Island victimIsland = JellySingletonHolder<IslandManager, IslandManager>.Instance.AttackIsland;
			ItemContainer item = victimIsland[_targetItem];
			var itemTransform = item.Sprite.transform;
		
	        CannonAnimations cannon = JellySingletonHolder<CannonAnimations, CannonAnimations>.Instance;
	        GameObject cannonBall = cannon.CannonBall;

			var cam = Camera.main.transform;
		    var camForward = cam.forward;
		    
	        // Half the Fire clip length; the ball tween is delayed by this, so a 2 s clip launches
	        // the ball 1 s into the animation.
	        float cannonShootTime = cannon.GetComponent<Animation>()[SHOOT_ANIMATION].length * 0.5f;

			Hashtable htTween = new Hashtable();
			htTween["islocal"] = true;

			// On a lost connection the cannon turns back, the buttons reappear and input is left
			// open to the GUI so the player can try again.
			if (_attackResponse.IsConnectionFailure) {
				_attackResponse = null;
				yield return CoroutineService.StartCoroutine(PlayResetCannonRotationAnimation());
				
				var attackButtons = JellySingletonHolder<AttackButtons, AttackButtons>.Instance;
				yield return CoroutineService.StartCoroutine(attackButtons.SetAttackButtonsVisibility(true));

				JellySingletonHolder<AttackManager, AttackManager>.Instance.UnlockInput();
				JellySingletonHolder<AttackManager, AttackManager>.Instance.LockInput(InputMode.GuiOnly, "Connection Failure");
				yield break;

			}
			else if (_attackResponse.ErrorCode == ErrorCodeType.SessionExpired) {
				// Session expiry leaves only GUI input and clears the modal input state; nothing
				// is animated.
				JellySingletonHolder<AttackManager, AttackManager>.Instance.UnlockInput();
				JellySingletonHolder<AttackManager, AttackManager>.Instance.LockInput(InputMode.GuiOnly, "Session Expired");

                InputManager.ClearModal();

				yield break;
			}
			else if (_attackResponse.UpdatedVictimIsland != null) {
				// Input is unlocked before a new target is chosen with the updated island data.
				JellySingletonHolder<AttackManager, AttackManager>.Instance.UnlockInput();

				// The victim's island has changed since we last attacked
				CoroutineService.StartCoroutine(OtherPlayerIslandManager.ChooseNewTargetCoroutine(_currentTarget, OtherPlayerIslandManager.RevengeIndex, true, _attackResponse.UpdatedVictimIsland));
				CoroutineService.StartCoroutine(JellySingletonHolder<GUIManager, GUIManager>.Instance.SimpleTextPopup.Show(SimpleTextPopup.MessageTextType.AttackIslandChanged, false, 4));
				CoroutineService.StartCoroutine(PlayResetCannonRotationAnimation());

				_attackResponse = null;

				yield break;
			}

			global::Assets.Scripts.Managers.OpenGraph.PostIslandAttack(victimIsland.IslandObject.Level,
                                                               _targetItem,
                                                               PirateKingsFacebook.FirstName,
                                                               _attackResponse.Result,
                                                               _currentTarget.Name);

			// Clears the stored attack on the login response once the attack is being played out.
			LoginResponseContainer.LoginResponse.StoredAttackOrSteal = null;

			// Read before SetItem changes the item, so it records whether the item was already
			// damaged when hit.
			var stateBeforeAttackDone = item.CurrentState;
			var isReDamaged = stateBeforeAttackDone == ItemContainerBase.ItemState.Damaged;

			// A missing response is treated as multiplier 1.
			var attackMultiplier = _attackResponse == null ? 1 : _attackResponse.Multiplier;

			AnalyticsManager.LogAttackEnded(_currentTarget, _attackResponse.Result, victimIsland.IslandObject.Level, _targetItem, item.Level, ItemContainerBase.GetItemName(item.ItemType, item.Level, item.CurrentState == ItemContainerBase.ItemState.Damaged), JellySingletonHolder<AttackManager, AttackManager>.Instance.ForcedAfterDisconnection, _attackResponse.PublicID, isReDamaged, GetGoldGained(_attackResponse), GetTournamentEarnedPoints(_attackResponse), attackMultiplier);

			JellySingletonHolder<TopMenu, TopMenu>.Instance.UnpinTop();
			AchievementManager.OnCashGain(GetGoldGained(_attackResponse));

			cannonBall.SetActive(true);

			// Hit the target
			if (_attackResponse.Result != AttackResult.Shield) {
				htTween.Clear();
				// Arc midpoint raised by CannonBallCurveHeight: a ball at (0,0,0), an item at
				// (10,0,0) and height 3 give a joint at (5,3,0).
				var pathJoint = Vector3.Lerp(cannonBall.transform.position, itemTransform.position, 0.5f) + Vector3.up * cannon.CannonBallCurveHeight;
				var path = new[] { cannonBall.transform.position, pathJoint, itemTransform.position };
				htTween["path"] = path;
				htTween["delay"] = cannonShootTime;
				htTween["time"] = cannon.CannonBallFlyTime;
				htTween["easetype"] = iTween.EaseType.linear;
				iTween.MoveTo(cannonBall, htTween);

				cannon.GetComponent<Animation>().Stop();
				AnimationsEventBus.ReportCannonballShot();
				cannon.GetComponent<Animation>().Play(SHOOT_ANIMATION);

				AnalyticsManager.AddEarnings(ATTACK_HIT_GOLD_REWARD);

				// The first wait covers the tween delay, the second the flight, so the boom and
				// camera shake land when the ball arrives.
				yield return new WaitForSeconds(cannonShootTime);

				JellySingletonHolder<AudioManager, AudioManager>.Instance.PlayFX(AudioManager.SoundFXType.AttackCannonShoot);
				JellySingletonHolder<AudioManager, AudioManager>.Instance.PlayFX(AudioManager.SoundFXType.AttackCannonWhistle);

				yield return new WaitForSeconds(cannon.CannonBallFlyTime);

				JellySingletonHolder<AudioManager, AudioManager>.Instance.PlayFX(AudioManager.SoundFXType.AttackBoom);
				JellySingletonHolder<CameraShake, CameraShake>.Instance.Shake(0.1f, 0.008f);

				JellySingletonHolder<IslandManager, IslandManager>.Instance.AttackIsland.PlayAttackAnimation(_attackResponse.Result, Vector3.zero, item.ItemType);
			    // A DamagedItem result keeps the item's level; any other hit result sets the item
			    // to level 0.
			    item.SetItem(_attackResponse.Result == AttackResult.DamagedItem ? new IslandItem(true, item.Level) : new IslandItem(true, 0), Island.IslandType.AttackIsland, JellySingletonHolder<IslandManager, IslandManager>.Instance.AttackIsland.GetItemPosition(_targetItem, item.Level));

                // The multiplier effect plays between two half-second pauses, only when the
                // multiplier is above 1.
                if (IsMultipliedAttack(_attackResponse)) {
                    yield return new WaitForSeconds(0.5f);
                    AttackFxManager.PlayMultipliedAttackEffect(_attackResponse.Multiplier);
                    yield return new WaitForSeconds(0.5f);
                }
				cannon.ResetCannonBall();
			}
			// Blocked by target's shield
			else {
				Shield shield = JellySingletonHolder<IslandManager, IslandManager>.Instance.AttackIsland.Shield;

				htTween.Clear();
				var pathJoint = Vector3.Lerp(cannonBall.transform.position, itemTransform.position, 0.5f) + Vector3.up * cannon.CannonBallCurveHeight;

				// Casts from the arc midpoint toward the item to find where the shield surface
				// lies on the ball's path.
				var hitDir = (itemTransform.position - pathJoint).normalized;
                RaycastHit hit;
                bool foundHit = Physics.Raycast(pathJoint, hitDir, out hit);
			    Vector3 hitPoint = hit.point;

                // For ships the contact point is raised by one unit.
                if (_targetItem == IslandItemType.Ships) 
                {
                    hitPoint.y += 1;
                }

				// A hit point is pushed 0.5 units out along the surface normal; without a hit the
				// ball stops halfway between the item and the arc midpoint.
				var cannonHitPosition = foundHit ? hitPoint + hit.normal * 0.5f : Vector3.Lerp(itemTransform.position, pathJoint, 0.5f);
				var path = new[] { cannonBall.transform.position, pathJoint, cannonHitPosition };
				htTween["path"] = path;
				htTween["delay"] = cannonShootTime;
				// The ball arrives after 0.75 of the fly time, which the waits below add up to:
				// 0.5 before the shield fades in, then 0.25 before the crack sound.
				htTween["time"] = cannon.CannonBallFlyTime * 0.75f;
				htTween["easetype"] = iTween.EaseType.linear;
				iTween.MoveTo(cannonBall, htTween);

				AnalyticsManager.AddEarnings(ATTACK_BLOCK_GOLD_REWARD);

				AnimationsEventBus.ReportCannonballShot();
				cannon.GetComponent<Animation>().Play(SHOOT_ANIMATION);

				yield return new WaitForSeconds(cannonShootTime);

				JellySingletonHolder<AudioManager, AudioManager>.Instance.PlayFX(AudioManager.SoundFXType.AttackCannonShoot);
				JellySingletonHolder<AudioManager, AudioManager>.Instance.PlayFX(AudioManager.SoundFXType.AttackCannonWhistle);

				yield return new WaitForSeconds(cannon.CannonBallFlyTime * 0.5f);

				CoroutineService.StartCoroutine(shield.FadeShield(true, 0));

				yield return new WaitForSeconds(cannon.CannonBallFlyTime * 0.25f);

				JellySingletonHolder<AudioManager, AudioManager>.Instance.PlayFX(AudioManager.SoundFXType.AttackShieldCrack);

				// Crack when target's shield is hit
				if (foundHit) {
					shield.GlassShatters.transform.position = hitPoint;
					shield.Cracks.transform.position = hitPoint;
					shield.Cracks.transform.forward = hit.normal;
				}
				else {
					shield.GlassShatters.transform.position = cannonHitPosition;
					shield.Cracks.transform.position = cannonHitPosition;
				}
				shield.GlassShatters.Play();
				shield.Cracks.SetActive(true);

			    
				// Bounces the ball off the shield to water level, ten units back toward the
				// camera, with an arc at 0.7 of the usual curve height.
				Vector3[] waterPath = new Vector3[3];
				waterPath[0] = cannonHitPosition;
				waterPath[2] = new Vector3(cannonHitPosition.x, 0, cannonHitPosition.z) + camForward * -10;
				waterPath[1] = Vector3.Lerp(cannonHitPosition, waterPath[2], 0.5f) + Vector3.up * cannon.CannonBallCurveHeight * 0.7f;
				htTween["easetype"] = iTween.EaseType.linear;
				// Delay is reset because the table still holds the shot delay from the first
				// tween.
				htTween["delay"] = 0;
				htTween["path"] = waterPath;
				htTween["time"] = cannon.CannonBallFlyTime * 0.5f;

				iTween.MoveTo(cannonBall, htTween);

				JellySingletonHolder<IslandManager, IslandManager>.Instance.AttackIsland.PlayAttackAnimation(_attackResponse.Result, foundHit ? hitPoint : cannonHitPosition, IslandItemType.Animals);
				
				yield return new WaitForSeconds(cannon.CannonBallFlyTime * 0.5f);

			    // The splash plays at the end of the bounce path, after the wait that matches its
			    // half fly time.
			    JellySingletonHolder<WaterSplash, WaterSplash>.Instance.Play(waterPath[2]);

                if (IsMultipliedAttack(_attackResponse)) {
                    AttackFxManager.PlayMultipliedAttackEffect(_attackResponse.Multiplier);
                }

                cannon.ResetCannonBall();

				yield return new WaitForSeconds(1.5f);

				JellySingletonHolder<GUIManager, GUIManager>.Instance.ShowDefenseShield();
			}

			// Runs after both the hit and block branches, using the item state left by them.
			ProccessAchievements(victimIsland);
			
			yield return new WaitForSeconds(0.5f);

			onCompletedPromise.Resolve();
	    }

		private IPromise ResetCannonRotation() {
			var promise = new Promise();
			CoroutineService.StartCoroutine(PlayResetCannonRotationAnimation(promise));
			return promise;
		}

		/// <summary>
		/// Leaves only GUI input open while the popup is up, and updates the cash shown from the
		/// client's latest player image.
		/// </summary>
		private IPromise ShowAttackResult()
		{
			Island victimIsland = JellySingletonHolder<IslandManager, IslandManager>.Instance.AttackIsland;
			ItemContainer item = victimIsland[_targetItem];

			JellySingletonHolder<AttackManager, AttackManager>.Instance.UnlockInput();
			JellySingletonHolder<AttackManager, AttackManager>.Instance.LockInput(InputMode.GuiOnly, "Attack finished");

			JellySingletonHolder<IslandManager, IslandManager>.Instance.AttackIsland.ShowAvatar(_currentTarget);
			JellySingletonHolder<GUIManager, GUIManager>.Instance.UpdateCash(CkmClient.LatestPlayerImage.Cash);

		    // Read at this point, after the shot sequence has run SetItem on a hit.
		    var beforeState = item.CurrentState;
		    var isReDamaged = beforeState == ItemContainerBase.ItemState.Damaged;
		    var isBlocked = _attackResponse.Result == AttackResult.Shield;

			AttackActionPopupData data = new AttackActionPopupData(OnResultPopupClosed, _currentTarget, GetGoldGained(_attackResponse));
		    data.IsBlocked = isBlocked;
		    // Item name, destroyed and re-damaged flags are filled only when the shot was not
		    // blocked.
		    if (!isBlocked) {
		        data.AttackedItem = IslandItemNameConverter.GetItemName(_targetItem);
		        data.IsDestroyed = _attackResponse.Result == AttackResult.DestroyedItem;
                data.IsReDamaged = isReDamaged;
		    }			

            ActionPopupManager.Show(data);

			return Promise.Resolved();
		}

		/// <summary>
		/// A null response or a multiplier of 1 or less counts as not multiplied.
		/// </summary>
		private bool IsMultipliedAttack(AttackResponse attackResponse)
        {
            if (attackResponse == null)   
            {
                return false;
            }

            return attackResponse.Multiplier > 1;
        }

        private void DeactivateDoubleHitPowerup() {
            var doubleHitPowerup = PowerupManager.GetPowerupImmediate<DoubleHitPowerup>(Framework.DataTypes.Powerups.PowerupType.DoubleHit);
            if (doubleHitPowerup != null)
                doubleHitPowerup.Deactivate();
        }

        /// <summary>
        /// Example: a response with multiplier 2 returns GoldGainedMultiplied; multiplier 1 returns
        /// GoldGained; the response must not be null.
        /// </summary>
        private long GetGoldGained(AttackResponse attackResponse) {
            if (IsMultipliedAttack(attackResponse)) {
                return attackResponse.GoldGainedMultiplied;
            }

            return attackResponse.GoldGained;
        }

		/// <summary>
		/// Returns the first positive points found, checking AttackDamage then AttackShield, or -1
		/// when neither is positive; with AttackDamage 0 and AttackShield 50 it returns 50.
		/// </summary>
		private int GetTournamentEarnedPoints(AttackResponse attackResponse) {

            int blockPoints;
            TournamentsHelper.TryGetTournamentPointsEarnedByActionType(attackResponse, TournamentActionDetalied.AttackDamage, out blockPoints);

            if (blockPoints > 0) 
            {
                return blockPoints;
            }

            int destroyPoints;
            TournamentsHelper.TryGetTournamentPointsEarnedByActionType(attackResponse, TournamentActionDetalied.AttackShield, out destroyPoints);

            if (destroyPoints > 0) 
            {
                return destroyPoints;
            }

            return -1;
		}
	}
}
