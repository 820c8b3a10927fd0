/*
 * Shows a timed tab when the gameplay event bus reports shields at max, but only if the saved user
 * flag allows it. Opening locks input to UI only, slides the tab in and starts a countdown
 * coroutine that fills the view's timer. The tab closes in one of three ways: the button sends a
 * shield and opens a popup, a background click or Android back redirects, or the timer runs out.
 * Every close path goes through Close, which undoes what Show set up and reports the tab closed
 * after the slide-out animation.
 */
using System.Collections;
using JellyTools;
using PirateKings.Assets.Scripts.Managers.Analytics;
using PirateKings.Framework.DataTypes;
using PirateKings.Framework.Services;
using PirateKings.Input;
using UnityEngine;
using strange.extensions.mediation.impl;

public class SendFourthShieldTabMediator : Mediator
{
	private const string PULSE_TRIGGER = "Pulse";
	private const string SLIDE_IN_TRIGGER = "SlideIn";
	private const string SLIDE_OUT_TRIGGER = "SlideOut";

	/// <summary>
	/// Set while the tab is open and the loader runs; repeated ShieldsAtMax events leave an open
	/// tab's timer and input lock alone.
	/// </summary>
	private bool _timmerRunning;
	private InputLockObject _inputLock;
	private Animator _animator;
	private Coroutine _loaderCoroutine;

	[Inject]
	public SendFourthShieldTabView TabView { get; set; }

	[Inject]
	public ICoroutineService CoroutineService { get; set; }

	[Inject]
	public ILegacyInputManager InputManager { get; set; }

	[Inject]
	public AndroidInputManager AndroidInputManager { get; set; }

	[Inject]
	public IPopupManager PopupManager { get; set; }

	public override void OnRegister()
	{
		SubscribeToButtonClicked();
		SubscrtiveToShieldsAtMaxEvent();
		SubscribeToCloseClicked();

		_animator = GetComponent<Animator>();
	}

	private void Show()
	{
		bool showMobileRateUs = SaveManager.GetFourthShieldActiveUserCtrl();
		if (!showMobileRateUs)
		{
			return;
		}

		JellyServiceLocator.GameplayEventBus.ReportForthShieldTabOpenStateChanged(true);

		TabView.SetBackgroundClickHandler(true);
		TabView.ResetFourthShield();

		// Reporting and view reset above still happen on a repeat event; only the lock, animation
		// and timer are skipped.
		if (_timmerRunning)
		{
			return;
		}

		LockInput();
		_timmerRunning = true;

		_animator.SetTrigger(SLIDE_IN_TRIGGER);
		_loaderCoroutine = CoroutineService.StartCoroutine(StartLoader());

		SubscribeToBackButtonClicked();
	}

	private void ButtonClicked()
	{
		// The loader must stop before closing, or its timeout would call Close a second time.
		CoroutineService.StopCoroutine(_loaderCoroutine);
		Close(ShieldActionType.ShieldSent);
		PopupManager.ShowPopup(PopupNamesType.SendFourthShield);
	}

	private bool BackButtonClicked()
	{
		BackgroundClicked();
		return true;
	}

	private void BackgroundClicked()
	{
		CoroutineService.StopCoroutine(_loaderCoroutine);
		JellyServiceLocator.GameplayEventBus.ReportSendFourthShieldFlowFinished(false);
		Close(ShieldActionType.Redirect);
	}

	private IEnumerator StartLoader()
	{
		_animator.SetTrigger(PULSE_TRIGGER);

		float startTime = Time.time;
		float time = startTime;
		// The duration is read from the login response variables, so a zero or negative value
		// skips the loop and closes at once with a timeout.
		float timerEnd = time + LoginResponseContainer.LoginResponse.Variables.fourth_shield_tab_timer_seconds;

		while (time < timerEnd)
		{
			// Example: with a 10 second timer, 4 seconds in gives 0.4; time updates after the view
			// is set, so the first frame shows 0 and the view never receives 1.
			float percentageComplete = (time - startTime) / (timerEnd - startTime);
			TabView.SetTimerPecentage(percentageComplete);
			time = Time.time;
			yield return null;
		}

		JellyServiceLocator.GameplayEventBus.ReportSendFourthShieldFlowFinished(false);
		Close(ShieldActionType.Timeout);
	}

	/// <summary>
	/// Shared by all close paths; it clears the running flag so the next Show can start again.
	/// </summary>
	private void Close(ShieldActionType type)
	{
		AnalyticsManager.LogShieldScreenClosed(type);

		TabView.SetBackgroundClickHandler(false);
		TabView.SetButtonState(false);
		_animator.SetTrigger(SLIDE_OUT_TRIGGER);
		_timmerRunning = false;

		UnsubscirbeToBackButtonClicked();
		UnlockInput();

		CoroutineService.StartCoroutine(ReportClose());
	}

	private IEnumerator ReportClose()
	{
		// Waits for the length of the state layer 0 is in right after the slide-out trigger is
		// set.
		float closeAnimationLength = _animator.GetCurrentAnimatorStateInfo(0).length;
		yield return new WaitForSeconds(closeAnimationLength);
		JellyServiceLocator.GameplayEventBus.ReportForthShieldTabOpenStateChanged(false);
	}

	private void LockInput()
	{
		_inputLock = InputManager.LockInput(new InputLockRequest(InputMode.UGuiOnly, "Fourth Shield Tab", "Lock input during Fourth Shield Tab open"));
	}

	private void SubscribeToButtonClicked()
	{
		// Removing before adding keeps a handler from being attached twice if registration
		// repeats.
		TabView.ButtonClicked -= ButtonClicked;
		TabView.ButtonClicked += ButtonClicked;
	}

	private void SubscrtiveToShieldsAtMaxEvent()
	{
		JellyServiceLocator.GameplayEventBus.ShieldsAtMax -= Show;
		JellyServiceLocator.GameplayEventBus.ShieldsAtMax += Show;
	}

	private void SubscribeToCloseClicked()
	{
		TabView.BackgroundClicked -= BackgroundClicked;
		TabView.BackgroundClicked += BackgroundClicked;
	}

	private void SubscribeToBackButtonClicked()
	{
		AndroidInputManager.OnClosePopup -= BackButtonClicked;
		AndroidInputManager.OnClosePopup += BackButtonClicked;
	}

	/// <summary>
	/// Detaches every handler and releases the input lock.
	/// </summary>
	public override void OnRemove()
	{
		UnsubscribeToButtonClicked();
		UnsubscrtiveToShieldsAtMaxEvent();
		UnsubscribeToCloseClicked();
		UnsubscirbeToBackButtonClicked();
		UnlockInput();
	}

	private void UnsubscribeToButtonClicked()
	{
		TabView.ButtonClicked -= ButtonClicked;
	}

	private void UnsubscrtiveToShieldsAtMaxEvent()
	{
		JellyServiceLocator.GameplayEventBus.ShieldsAtMax -= Show;
	}

	private void UnsubscribeToCloseClicked()
	{
		TabView.BackgroundClicked -= BackgroundClicked;
	}

	private void UnsubscirbeToBackButtonClicked()
	{
		AndroidInputManager.OnClosePopup -= BackButtonClicked;
	}

	private void UnlockInput()
	{
		InputManager.UnlockInput(_inputLock);
	}
}
