/*
 * Drives a mini game's effects: animator triggers for the teaser, entry and leaves cover and
 * uncover, a timed particle blast, a camera toggle, and the start and end popups. Each Play or
 * Show method creates a promise and stores it in a field. It then fires a trigger or shows a view
 * and returns that promise. A callback is registered in Awake through
 * AnimatorEventTriggersController for the matching animator state, or hooked to a popup event.
 * That callback resolves the stored promise if it is still pending. Since each field holds one
 * promise, calling the same method again before it ends replaces the stored promise, and only the
 * newest one is resolved. OnDestroy disposes the two controllers.
 */
using PirateKings.Assets.Scripts.Framework.Views.Popups;
using PirateKings.Framework.DataTypes.MiniGames.PickUntilFail;
using PirateKings.Framework.Signals.MiniGames;
using PirateKings.Utils;
using RSG;
using UnityEngine;

namespace PirateKings.Framework.Services
{
	public class MiniGameFxManager : MonoBehaviour, IMiniGameFxManager
	{
		/// <summary>
		/// These trigger names are passed to SetTrigger and must match the parameters in the
		/// animator controllers.
		/// </summary>
		private const string START_MINI_GAME_TRIGGER_NAME = "StartMiniGame";
		private const string TEASER_MINI_GAME_TRIGGER_NAME = "TeaseMiniGame";
		private const string COVER_LEAVES_TRIGGER_NAME = "CoverLeaves";
		private const string UNCOVER_LEAVES_TRIGGER_NAME = "UncoverLeaves";
		/// <summary>
		/// Passed to Animator.Play, so it must name a state.
		/// </summary>
		private const string LEAVES_COVERED_TRIGGER_NAME = "Leaves Covered";
		/// <summary>
		/// These state names are paired with the end callbacks in the Setup methods below.
		/// </summary>
		private const string ENTER_MINI_GAME_STATE = "EnterMiniGameState";
		private const string TEASER_STATE = "TeaserState";
		private const string COVER_LEAVES_STATE = "CoverLeavesState";
		private const string UNCOVER_LEAVES_STATE = "UncoverLeavesState";

		[SerializeField] private Animator _leavesAnimator;
		[SerializeField] private Animator _enterMiniGameAnimator;
		[SerializeField] private Camera _blastCamera;
		[SerializeField] private ParticleSystem _blastParticleSystem;
		/// <summary>
		/// WaitFor waits this long before the blast stops and its promise resolves; the inspector
		/// keeps it between 0.01 and 5.
		/// </summary>
		[SerializeField, Range(0.01f, 5.0f)] private float _blastAnimationTime;
		[SerializeField] private EasterMiniGameStartPopupView _startMiniGamePopupView;
		[SerializeField] private EasterMiniGameEndPopupView _endMiniGamePopupView;

		[Inject]
		public ClaimMiniGamePickUntilFailSignal ClaimMiniGamePickUntilFailSignal { get; set; }

		private Experiments.PirateKings.Animation.AnimatorEventTriggersController _enterMiniGameAnimatorEventController;
		private Experiments.PirateKings.Animation.AnimatorEventTriggersController _leavesAnimatorEventController;
		/// <summary>
		/// Each field holds the promise from the latest call of its method, which the callbacks
		/// below resolve.
		/// </summary>
		private Promise _teaserAnimationEnd;
		private Promise _enterMiniGameAnimationEnd;
		private Promise _coverLeavesAnimationEnd;
		private Promise _uncoverLeavesAnimationEnd;
		private Promise _startMiniGamePopupClosedPromise;
		private Promise _endMiniGamePopupClosedPromise;

		// Methods.

		protected void Awake()
		{
			// The end callbacks are registered here, before any animation can be started.
			SetupEnterMiniGameAnimatorEvents();
			SetupLeavesAnimatorEvents();
		}

		public IPromise PlayTeaserAnimation()
		{
			// The promise is stored before the trigger fires so that the end callback finds it.
			_teaserAnimationEnd = new Promise();

			_enterMiniGameAnimator.SetTrigger(TEASER_MINI_GAME_TRIGGER_NAME);

			return _teaserAnimationEnd;
		}

		public IPromise PlayEnterMiniGameAnimation()
		{
			_enterMiniGameAnimationEnd = new Promise();

			_enterMiniGameAnimator.SetTrigger(START_MINI_GAME_TRIGGER_NAME);

			return _enterMiniGameAnimationEnd;
		}

		public IPromise PlayCoverLeavesAnimation()
		{
			_coverLeavesAnimationEnd = new Promise();

			_leavesAnimator.SetTrigger(COVER_LEAVES_TRIGGER_NAME);
			// The sound starts with the trigger and does not wait for the animation.
			JellySingletonHolder<AudioManager, AudioManager>.Instance.PlayFX(AudioManager.SoundFXType.EasterMiniGameLeavesOpen);

			return _coverLeavesAnimationEnd;
		}

		public IPromise PlayUncoverLeavesAnimation()
		{
			_uncoverLeavesAnimationEnd = new Promise();

			_leavesAnimator.SetTrigger(UNCOVER_LEAVES_TRIGGER_NAME);
			JellySingletonHolder<AudioManager, AudioManager>.Instance.PlayFX(AudioManager.SoundFXType.EasterMiniGameLeavesClose);

			return _uncoverLeavesAnimationEnd;
		}

		public void CoverLeavesInstantly()
		{
			// Jumps straight to the state, with no transition, sound or promise.
			_leavesAnimator.Play(LEAVES_COVERED_TRIGGER_NAME);
		}

		public IPromise PlayBlast()
		{
			// A local promise, not a field, so overlapping blasts each resolve their own.
			Promise promise = new Promise();
			
			ICoroutineService coroutineService = global::JellyTools.JellyServiceLocator.CoroutineService;
			// True also plays child particle systems.
			_blastParticleSystem.Play(true);
			JellySingletonHolder<AudioManager, AudioManager>.Instance.PlayFX(AudioManager.SoundFXType.EasterMiniGameBombExplosion);
			// With a delay of 1.5, the particles stop and the promise resolves after WaitFor has
			// waited 1.5.
			coroutineService.WaitFor(() =>
			{
				_blastParticleSystem.Stop();
				promise.Resolve();
			}, _blastAnimationTime);

			return promise;
		}

		public void SetTeaserCameraEnabled(bool isEnabled)
		{
			// The teaser camera toggle acts on the blast camera's GameObject.
			_blastCamera.gameObject.SetActive(isEnabled);
		}

		public IPromise ShowMiniGameStartPopup()
		{
			_startMiniGamePopupClosedPromise = new Promise();

			// Ensure we're not adding the listener multiple times.
			_startMiniGamePopupView.ButtonClicked -= OnStartMiniGamePopupClosed;
			_startMiniGamePopupView.ButtonClicked += OnStartMiniGamePopupClosed;

			_startMiniGamePopupView.Show();

			return _startMiniGamePopupClosedPromise;
		}

		public void ShowMiniGameEndPopup(long currentCashBalance, MiniGamePickUntilFailData data)
		{
			// The same remove-then-add pattern keeps one subscription per event across repeated
			// calls.
			_endMiniGamePopupView.ButtonClicked -= OnEndMiniGameClaimButtonClicked;
			_endMiniGamePopupView.ButtonClicked += OnEndMiniGameClaimButtonClicked;

			_endMiniGamePopupView.PopupHidden -= OnEndMiniGamePopupClosed;
			_endMiniGamePopupView.PopupHidden += OnEndMiniGamePopupClosed;

			// The view is shown first and then filled with the balance and data.
			_endMiniGamePopupView.Show();
			_endMiniGamePopupView.Init(currentCashBalance, data);
		}

		public IPromise PlayMiniGameEndPopupClaimAnimation()
		{
			// Resolved by OnEndMiniGamePopupClosed when the view raises PopupHidden, which
			// ShowMiniGameEndPopup subscribed to.
			_endMiniGamePopupClosedPromise = new Promise();

			_endMiniGamePopupView.PlayHideAnimation();

			return _endMiniGamePopupClosedPromise;
		}

		public void HideMiniGameEndPopup()
		{
			// Music switches back to the main theme along with the hide.
			_endMiniGamePopupView.Hide();
			JellySingletonHolder<AudioManager, AudioManager>.Instance.ChangeMusicToMainTheme();
		}

		private void SetupLeavesAnimatorEvents()
		{
			// Each entry pairs a state name with its end callback; the middle argument is null.
			Experiments.PirateKings.Animation.AnimatorEventTriggerData[] triggers = new Experiments.PirateKings.Animation.AnimatorEventTriggerData[]
			{
				new Experiments.PirateKings.Animation.AnimatorEventTriggerData(COVER_LEAVES_STATE, null, OnCoverLeavesAnimationEnd),
				new Experiments.PirateKings.Animation.AnimatorEventTriggerData(UNCOVER_LEAVES_STATE, null, OnUncoverLeavesAnimationEnd)
			};
			_leavesAnimatorEventController = new Experiments.PirateKings.Animation.AnimatorEventTriggersController(_leavesAnimator, triggers);
		}

		private void SetupEnterMiniGameAnimatorEvents()
		{
			Experiments.PirateKings.Animation.AnimatorEventTriggerData[] triggers = new Experiments.PirateKings.Animation.AnimatorEventTriggerData[]
			{
				new Experiments.PirateKings.Animation.AnimatorEventTriggerData(TEASER_STATE, null, OnTeaserAnimationEnd),
				new Experiments.PirateKings.Animation.AnimatorEventTriggerData(ENTER_MINI_GAME_STATE, null, OnEnterMiniGameAnimationEnd)
			};
			_enterMiniGameAnimatorEventController = new Experiments.PirateKings.Animation.AnimatorEventTriggersController(_enterMiniGameAnimator, triggers);
		}

		private void OnTeaserAnimationEnd()
		{
			// The guard turns a repeated or unrequested state event into no action.
			if (PromiseUtils.IsPending(_teaserAnimationEnd))
			{
				_teaserAnimationEnd.Resolve();
			}
		}

		private void OnEnterMiniGameAnimationEnd()
		{
			if (PromiseUtils.IsPending(_enterMiniGameAnimationEnd))
			{
				_enterMiniGameAnimationEnd.Resolve();
			}
		}

		private void OnEndMiniGamePopupClosed()
		{
			if (PromiseUtils.IsPending(_endMiniGamePopupClosedPromise))
			{
				// Detaching the claim handler means later clicks no longer dispatch the claim
				// signal until ShowMiniGameEndPopup attaches it again; the PopupHidden handler
				// stays attached.
				_endMiniGamePopupView.ButtonClicked -= OnEndMiniGameClaimButtonClicked;
				_endMiniGamePopupClosedPromise.Resolve();
			}
		}

		private void OnEndMiniGameClaimButtonClicked()
		{
			ClaimMiniGamePickUntilFailSignal.Dispatch();
		}

		private void OnUncoverLeavesAnimationEnd()
		{
			if (PromiseUtils.IsPending(_uncoverLeavesAnimationEnd))
			{
				_uncoverLeavesAnimationEnd.Resolve();
			}
		}

		private void OnCoverLeavesAnimationEnd()
		{
			if (PromiseUtils.IsPending(_coverLeavesAnimationEnd))
			{
				_coverLeavesAnimationEnd.Resolve();
			}
		}

		/// <summary>
		/// Reached only through the start popup's button event; it detaches itself so one click
		/// resolves once.
		/// </summary>
		private void HideMiniGameStartPopup()
		{
			if (PromiseUtils.IsPending(_startMiniGamePopupClosedPromise))
			{
				_startMiniGamePopupView.ButtonClicked -= OnStartMiniGamePopupClosed;
				_startMiniGamePopupClosedPromise.Resolve();
			}
		}

		private void OnStartMiniGamePopupClosed()
		{
			HideMiniGameStartPopup();
		}

		// MonoBehaviour.

		protected void OnDestroy()
		{
			DisposeOfAnimatorEventControllers();
		}

		private void DisposeOfAnimatorEventControllers()
		{
			// Null checks skip controllers that were never created.
			if (_enterMiniGameAnimatorEventController != null)
			{
				_enterMiniGameAnimatorEventController.Dispose();
			}
			if (_leavesAnimatorEventController != null)
			{
				_leavesAnimatorEventController.Dispose();
			}
		}
	}
}
