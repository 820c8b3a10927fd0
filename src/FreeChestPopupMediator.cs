/*
 * Drives the free-chest reward popup from the claim response held in PopupData. Initialize first
 * wires up its listeners, then picks a reward path by prize type. Resource prizes lock input to
 * UGuiOnly and hand the effect to FXManager; the animation signals that follow dispatch the reward
 * update and close the view. Avatar prizes close the view at once and pass the response to the
 * avatar reward sequence signal. A claim, from the button or a close request, hides the view and
 * background, swaps the input lock and reports the prize type; Remove undoes every subscription
 * and releases whatever lock _inputLock holds.
 */
using JellyTools;
using PirateKings.Framework.DataTypes;
using PirateKings.Framework.Mediators;
using PirateKings.Framework.Signals.IncentiveReward;
using PirateKings.Framework.Signals.Popups;
using PirateKings.GUI.Darkbackground;
using PirateKings.Input;
using UnityEngine;

/// <summary>
/// Controls gameplay logic for Closing Videos, responsible for deciding which is prize and how to handle it.
/// </summary>
public class FreeChestPopupMediator : BasePopupMediator<VideoBonusClaimResponseData>
{
    [Inject]
    public FreeChestPopupView View { get; set; }

    [Inject]
    public ILegacyInputManager InputManager { get; set; }

    [Inject]
    public IncentiveClaimButtonClickedSignal ClaimButtonClickedSignalSignal { get; set; }

    [Inject]
    public ChestRewardAnimationEndedSignal RewardAnimationEnded { get; set; }

    [Inject]
    public RewardedCoinsHitTopBarSignal RewardedCoinsHitTopBar { get; set; }

    [Inject]
    public HideBackgroundSignal HideBackgroundSignal { get; set; }

    [Inject]
    public WoodenChestIdleStartSignal WoodenChestIdleStart { get; set; }

    [Inject]
    public WoodenChestIdleEndSignal WoodenChestIdleEnd { get; set; }

    [Inject]
    public IncentivePirateAvatarRewardSequenceSignal PirateAvatarRewardSequenceSignal { get; set; }

    [Inject]
    public UpdateIncetiveRewardSignal UpdateRewardSignal { get; set; }

    [Inject]
    public BackgroundClickedSignal BackgroundClickedSignal { get; set; }
    
    /// <summary>
    /// Holds the lock returned by the latest LockInput call; each new lock overwrites it, so
    /// UnlockInput releases only the most recent one.
    /// </summary>
    private InputLockObject _inputLock;

    protected override void Initialize()
    {
        //subscibe to services and signals
        SubscribeToIncentiveChestUiTriggerEvent();
        SubscribeToClaimButtonClickedEvent();
        SubscribeToChestRewardAnimationSignals();
        SubscribeToWoodenChestIdleEvents();
        // Called last, after every listener is in place, so events raised once the reward path
        // starts find their handlers already subscribed.
        StartRewardSequence();
    }

    void SubscribeToWoodenChestIdleEvents()
    {
        WoodenChestIdleStart.AddListener(OnWoodenChestIdleStart);
        WoodenChestIdleEnd.AddListener(OnWoodenChestIdleEnd);
    }

    void UnsubscribeFromWoodenChestIdleEvents()
    {
        WoodenChestIdleStart.RemoveListener(OnWoodenChestIdleStart);
        WoodenChestIdleEnd.RemoveListener(OnWoodenChestIdleEnd);
    }

    void SubscribeToIncentiveChestUiTriggerEvent()
    {
        // Removing before adding keeps ShowYouWonText attached once even if this runs again, since
        // a C# event calls a handler once per += it received.
        JellyServiceLocator.GameplayEventBus.IncentiveChestUiTrigger -= ShowYouWonText;
        JellyServiceLocator.GameplayEventBus.IncentiveChestUiTrigger += ShowYouWonText;
    }

    void SubscribeToChestRewardAnimationSignals()
    {
        RewardAnimationEnded.AddListener(OnRewardAnimationEnded);
        RewardedCoinsHitTopBar.AddListener(OnRewardedCoinsHitTopBar);
    }

    void SubscribeToClaimButtonClickedEvent()
    {
        // Same remove-then-add pattern, so the view's click event holds a single copy of the
        // handler.
        View.ClaimButtonClicked -= OnClaimButtonClicked;
        View.ClaimButtonClicked += OnClaimButtonClicked;
    }

    void SubscribeBackgroundClickedSignal()
    {
        BackgroundClickedSignal.AddListener(HandleBackgroundClicked);
    }

    /// <summary>
    /// Background clicks are listened for only between the wooden chest idle start and idle end
    /// signals.
    /// </summary>
    void OnWoodenChestIdleStart()
    {
        SubscribeBackgroundClickedSignal();
    }

    void OnWoodenChestIdleEnd()
    {
        UnsubscribeBackgroundClickedSignal();
    }

    void StartRewardSequence()
    {
        // Prize types outside both groups take no action here, so no input lock is taken and the
        // popup waits for a claim or close request.
        switch (PopupData.ChestPrizeType)
        {
            case ChestsTriggerController.ChestPrizeType.Cash:
            case ChestsTriggerController.ChestPrizeType.Spins:
            case ChestsTriggerController.ChestPrizeType.Stars:
            case ChestsTriggerController.ChestPrizeType.Shields:
            case ChestsTriggerController.ChestPrizeType.SlotCoins:
                // This UGuiOnly lock stays until OnClaimButtonClicked or Remove releases it.
                LockInput(InputMode.UGuiOnly);
                JellySingletonHolder<FXManager>.Instance.RewardRecivedHandler(PopupData.ChestPrizeType);
                break;

            case ChestsTriggerController.ChestPrizeType.PirateAvatar:
            case ChestsTriggerController.ChestPrizeType.SpecialPirateAvatar:
                StartPirateAvatarRewardSequence();
                break;
        }
    }

    void StartPirateAvatarRewardSequence()
    {
        CloseView(View);
        // The view is already closed at this point; if BuyChestResponse is null or IsValid is
        // false, the reward is only logged and no avatar sequence is dispatched.
        if (PopupData.VideoBonusClaimResponse.Prize.BuyChestResponse == null || !PopupData.VideoBonusClaimResponse.IsValid)
        {
            Debugger.Log("Invalid VideoBonusClaimResponse");
            return;
        }

        // Configure must run before Dispatch so the signal carries this response.
        PirateAvatarRewardSequenceSignal.Configure(PopupData.VideoBonusClaimResponse);
        PirateAvatarRewardSequenceSignal.Dispatch();
    }

    protected override void ClosePopupRequested()
    {
        // Closing the popup by any other route is handled exactly like pressing claim.
        OnClaimButtonClicked();
    }

    void OnRewardAnimationEnded()
    {
        // Non-cash prizes report their amount when the reward animation ends, while cash waits for
        // the coins to reach the top bar, so each prize is reported through one handler only; for
        // example Spins is reported here and Cash by OnRewardedCoinsHitTopBar.
        if (PopupData.ChestPrizeType != ChestsTriggerController.ChestPrizeType.Cash)
        {
            UpdateIncentiveReward(PopupData.ChestPrizeType);
        }

        // The view closes at animation end for every prize type, cash included.
        CloseView(View);
    }

    void OnRewardedCoinsHitTopBar()
    {
        if (PopupData.ChestPrizeType != ChestsTriggerController.ChestPrizeType.Cash)
            return;

        UpdateIncentiveReward(PopupData.ChestPrizeType);
    }

    void OnRewardAnimationStarted()
    {
        if (PopupData.ChestPrizeType != ChestsTriggerController.ChestPrizeType.Cash)
            return;

        UpdateIncentiveReward(PopupData.ChestPrizeType);
    }

    void UpdateIncentiveReward(ChestsTriggerController.ChestPrizeType prizeType)
    {
        UpdateRewardSignal.PrizeType = prizeType;
        UpdateRewardSignal.Amount = GetPrizeAmount();
        UpdateRewardSignal.Dispatch();
    }

    long GetPrizeAmount()
    {
        // A missing amount is reported as 0.
        return PopupData.VideoBonusClaimResponse.Prize.Amount ?? 0;
    }

    void OnClaimButtonClicked()
    {
        View.Hide();
        // Releases the earlier lock, the UGuiOnly one on resource paths, before replacing it with
        // an InputMode.None lock that stays until Remove unlocks it.
        UnlockInput();
        LockInput(InputMode.None);
        HideBackgroundSignal.Dispatch();
        SendClaimedSignal(PopupData.ChestPrizeType);
    }

    void SendClaimedSignal(ChestsTriggerController.ChestPrizeType prizeType)
    {
        ClaimButtonClickedSignalSignal.Dispatch(prizeType);
    }

    void ShowYouWonText()
    {
        // The nullable amount is passed to the view unchanged; only GetPrizeAmount substitutes 0.
        var amount = PopupData.VideoBonusClaimResponse.Prize.Amount;
        var isCash = PopupData.ChestPrizeType == ChestsTriggerController.ChestPrizeType.Cash;
        View.SetWinAmount(amount, isCash);
        View.EnableUiElements();
        View.ShowYouWonText();
    }

    void LockInput(InputMode mode)
    {
        // The returned lock object is kept so UnlockInput can hand the same one back to the input
        // manager.
        _inputLock = InputManager.LockInput(new InputLockRequest(mode, "Free Video Popup Lock", "Lock input during Free Video Popup", false));
    }

    void HandleBackgroundClicked(StrangeUguiDarkBackgrounds.BackgroundType type)
    {
        JellySingletonHolder<FXManager>.Instance.BackgroundClickedHandler();
        // Unsubscribing after forwarding means only the first background click in an idle period
        // reaches FXManager; the next idle start subscribes again.
        UnsubscribeBackgroundClickedSignal();
    }

    protected override void Remove()
    {
        // Undoes every subscription made in Initialize and by the idle-start handler, then
        // releases the current input lock.
        UnsubscribeToIncentiveChestUiTriggerEvent();
        UnsubscribeToClaimButtonClickedEvent();
        UnsubscribeFromChestRewardAnimationSignals();
        UnsubscribeBackgroundClickedSignal();
        UnsubscribeFromWoodenChestIdleEvents();
        UnlockInput();
    }

    void UnlockInput()
    {
        InputManager.UnlockInput(_inputLock);
    }

    void UnsubscribeToIncentiveChestUiTriggerEvent()
    {
        JellyServiceLocator.GameplayEventBus.IncentiveChestUiTrigger -= ShowYouWonText;
    }

    void UnsubscribeToClaimButtonClickedEvent()
    {
        View.ClaimButtonClicked -= OnClaimButtonClicked;
    }

    void UnsubscribeFromChestRewardAnimationSignals()
    {
        RewardAnimationEnded.RemoveListener(OnRewardAnimationEnded);
        RewardedCoinsHitTopBar.RemoveListener(OnRewardedCoinsHitTopBar);
    }

    void UnsubscribeBackgroundClickedSignal()
    {
        BackgroundClickedSignal.RemoveListener(HandleBackgroundClicked);
    }
}
