/*
 * Shows a popup saying no free video is available, in one of two forms chosen by
 * IncentiveManager.ReachedMainscreenRVMaxCap. At the cap it counts down from the TokenCountdown
 * remaining seconds and puts in the plain message when the countdown ends; otherwise it shows the
 * message at once. Initialize locks input to UI-only, fills the texts, hooks the close button and
 * logs the open event. CloseButtonClick, reached from the view or from ClosePopupRequested, logs
 * the close and closes the view, and Remove releases the input lock and detaches the close
 * handler.
 */
using PirateKings.Framework.DataTypes;
using PirateKings.Framework.Mediators;
using PirateKings.Input;
using PirateKings.Managers.IncentiveManager;

public class NoFreeChestVideoPopupMediator : BasePopupMediator<EmptyPopupData>
{
    [Inject]
    public IIncentiveManager IncentiveManager { get; set; }
    [Inject]
    public NoFreeChestVideoPopupView View { get; set; }
    [Inject]
    public ILegacyInputManager InputManager { get; set; }

    /// <summary>
    /// Taken in Initialize through LockInput and handed back to the input manager in Remove.
    /// </summary>
    private InputLockObject _inputLock;
    /// <summary>
    /// Assigned only when the max cap has been reached; in the other case it stays null and is
    /// never run.
    /// </summary>
    private TimeCounter _timer;

    protected override void Initialize()
    {
        LockInput();
        SetPopupTexts();
        SubscribeOnCloseButtonCliked();
        OpenPopupAnalytics();
    }

    private void OpenPopupAnalytics()
    {
        AnalyticsManager.LogPopupOpened(
            GetPopupType(), 
            PopupTrigger.Menu, 
            -1,
            string.Empty,
            string.Empty,
            -1L,
            string.Empty,
            1,
            -1);
    }

    private void ClosePopupAnalytics()
    {
        AnalyticsManager.LogPopupClosed(
            GetPopupType(), 
            AnalyticsManager.ExtraData.PopupClosed,
            PopupTrigger.Menu,
            -1,
            string.Empty,
            string.Empty,
            -1L,
            string.Empty,
            -1);
    }

    /// <summary>
    /// Reads the flag on each call, so the open and close analytics each use its value at that
    /// moment; for example, true gives NoFreeSpins_MaxCap.
    /// </summary>
    private MessagePopup.PopupType GetPopupType()
    {
        return IncentiveManager.ReachedMainscreenRVMaxCap ? MessagePopup.PopupType.NoFreeSpins_MaxCap : MessagePopup.PopupType.NoFreeSpins_Timer;
    }

    private void SubscribeOnCloseButtonCliked()
    {
        // Removing before adding leaves exactly one CloseButtonClick attached even if this runs
        // twice, so one click never logs or closes twice.
        View.CloseClicked -= CloseButtonClick;
        View.CloseClicked += CloseButtonClick;
    }

    private void SetPopupTexts()
    {
        if (IncentiveManager.ReachedMainscreenRVMaxCap)
        {
            // SetTimer has to run before Run, because it fetches and initialises _timer.
            SetTimer();
            _timer.Run();
        }
        else
        {
            SetTextMessage();
        }

        View.SetTitle(PirateKingStrings.NoFreeVideoPopup.NoFreeVideoPopupTitle);
        View.SetSubTitle(PirateKingStrings.NoFreeVideoPopup.NoFreeVideoPopupSubTitle);
        View.SetButtonText(PirateKingStrings.SpinPromotionPopup.OkBtnTxt);
    }

    private void SetTimer()
    {
        // Uses the TimeCounter component on the same GameObject as this mediator.
        _timer = GetComponent<TimeCounter>();
        _timer.Init(JellySingletonHolder<TokenCountdown, TokenCountdown>.Instance.RemainingSeconds, 0f);
        // Each tick rewrites the timer text, and when the countdown finishes the plain message is
        // set in its place.
        _timer.OnTimerTick += UpdateTimer;
        _timer.OnTimerDone += SetTextMessage;
    }

    private void UpdateTimer(System.TimeSpan time)
    {
        // TimeSpan.Hours is the hour part only (0 to 23), so a span of 1 day 2 hours 5 minutes is
        // formatted with 2, 5 and the seconds.
        string text = string.Format(PirateKingStrings.NoFreeVideoPopup.NoFreeVideoPopupTimerText,
                                        time.Hours,
                                        time.Minutes,
                                        time.Seconds);
        
        View.SetTimerText(text);
    }

    private void SetTextMessage()
    {
        string message = PirateKingStrings.NoFreeVideoPopup.NoFreeVideoPopupText;
        View.SetTextMessage(message);
    }

    private void LockInput()
    {
        _inputLock = InputManager.LockInput(new InputLockRequest(InputMode.UGuiOnly, "No Free Video Popup Lock", "Lock input during No Free Video Popup", false));
    }

    private bool PopupCloseRequested()
    {
        CloseButtonClick();
        return true;
    }

    protected override void ClosePopupRequested()
    {
        this.CloseButtonClick();
    }

    private void CloseButtonClick()
    {
        ClosePopupAnalytics();
        CloseView(View);
    }

    /// <summary>
    /// Reverses Initialize: it returns the UGuiOnly lock so that normal input resumes, and it
    /// detaches the close handler.
    /// </summary>
    protected override void Remove()
    {
        UnlockInput();
        UnsubscribeFromOnCloseButtonCliked();
    }

    private void UnlockInput()
    {
        InputManager.UnlockInput(_inputLock);
    }

    private void UnsubscribeFromOnCloseButtonCliked()
    {
        View.CloseClicked -= CloseButtonClick;
    }
}
