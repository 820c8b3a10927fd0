/*
 * Buys the currently offered special bundle and plays its reward animation before finishing.
 * Execute retains the command, locks input and sends a store purchase for the bundle manager's
 * item, and OnPurchaseComplete then branches on the result. On success it reports the purchase,
 * refreshes displayed resources and starts the chest animation. It then waits for the
 * animation-sequence-end event, which calls Success to unlock input and release the command.
 * Failure shows a message and ends with Fail, and any other result is treated as a cancel that
 * releases the command.
 */
namespace PirateKings.Assets.Scripts.Framework.Commands.PremiumStore
{
  using PirateKings.Assets.Scripts.Framework.DataTypes.Billing;
  using PirateKings.Assets.Scripts.Framework.Services;
  using PirateKings.Assets.Scripts.GUI.TopWoodBar;
  using PirateKings.Assets.Scripts.Managers;
  using PirateKings.Framework.DataTypes.Store;
  using PirateKings.Framework.Services;
  using PirateKings.Framework.Services.Billing;
  using PirateKings.FX;
  using strange.extensions.command.impl;

  public class PurchaseSpecialOfferBundleCommand : Command
  {
    [Inject]
    public CKMClient CkmClient { get; set; }

    [Inject]
    public ICoroutineService CoroutineService { get; set; }

    [Inject]
    public ITopWoodBar TopBar { get; set; }

    [Inject]
    public IPremiumStoreFxManager StoreFxManager { get; set; }

    [Inject]
    public IPopupManager PopupManager { get; set; }

    [Inject]
    public PirateKings.Input.ILegacyInputManager InputManager { get; set; }

    [Inject]
    public PirateKings.Game.Events.IPirateKingsGameplayEventBus GameplayEvents { get; set; }

    [Inject]
    public PirateKings.Game.Events.IPirateKingsAnimationsEventBus AnimationEvents { get; set; }

    [Inject]
    public ISpecialOfferBundleDataManager SpecialOfferBundleManager { get; set; }

    [Inject]
    public IPirateKingsShop PirateKingsShop { get; set; }

    /// <summary>
    /// Handle from LockInput; Success, Error and Canceled each pass it back through UnlockInput.
    /// </summary>
    private PirateKings.Input.InputLockObject _inputLock;

    public PurchaseSpecialOfferBundleCommand()
    {
    }

    public override void Execute()
    {
      Retain();

      LockInput();

      var internalId = SpecialOfferBundleManager.InternalId;
      var externalId = PirateKingsShop.GetExternalIdByInternalId(internalId);
      var request = new BuyProductRequest(externalId, internalId,
        PirateKings.InAppPurchase.PurchaseTriggerType.Store, string.Empty, SpecialOfferBundleManager.BundleAnalyticsJson);
      PirateKingsShop.BuyProduct(request).Then(resultType => { OnPurchaseComplete(resultType); });
    }

    private void Success()
    {
      UnlockInput();
      Release();
    }

    private void Error()
    {
      UnlockInput();
      Fail();
    }

    private void Canceled()
    {
      UnlockInput();
      Release();
    }

    private void OnPurchaseComplete(BuyProductResultType result)
    {
      // The loading icon is hidden first, so it goes away whatever the result.
      JellySingletonHolder<LoadingIcon, LoadingIcon>.Instance.Hide();
      if (result == BuyProductResultType.Success)
      {
        GameplayEvents.ReportSpecialOfferPurchased(SpecialOfferBundleManager.BundleItems, SpecialOfferBundleManager.IsOneTimeOffer);
        GameplayEvents.ReportInAppPurchaseComplete(false);

        // Removing before adding keeps a single subscription. That handler, not the chest
        // animation callback, is what completes the command.
        AnimationEvents.SpecialOfferAnimationSequenceEnd -= OnSpecialOfferAnimationSequenceEnd;
        AnimationEvents.SpecialOfferAnimationSequenceEnd += OnSpecialOfferAnimationSequenceEnd;

        UpdateUserResourcesAmongTheGame();
        StoreFxManager.PlaySpecialOfferAnimation(SpecialOfferBundleManager.BundleItems, OnSpecialOfferPurchasedAnimationEnded);


        // The one-time offer is marked bought right after the animation starts, while the command
        // is still waiting for the sequence end.
        if (SpecialOfferBundleManager.IsOneTimeOffer)
        {
          SpecialOfferBundleManager.MarkOneTimeOfferBought();
        }

      }
      else if(result == BuyProductResultType.Failure)
      {
        PopupManager.ShowTextMessage(PirateKingStrings.SimpleTextPopup.PurchaseFailure, false, 2f);
        GameplayEvents.ReportInAppPurchaseComplete(false);
        Error();
      }
      else
      {
        // Any result other than Success or Failure is handled as a cancel: input unlocks and the
        // command releases without an error message.
        Canceled();
      }
    }

    /// <summary>
    /// Only SlotMachineCoin bundle items are added directly, with Amount cast to int. Spins, cash
    /// and shields are instead redrawn from the latest player image held by CkmClient.
    /// </summary>
    private void UpdateUserResourcesAmongTheGame()
    {
      foreach (var bundleItem in SpecialOfferBundleManager.BundleItems)
      {
        var obtainedResourceType = bundleItem.Valuable;

        switch (obtainedResourceType)
        {
        case PlayerResourceType.SlotMachineCoin:
          JellySingletonHolder<SlotMachine, SlotMachine>.Instance.AddCoins((int) bundleItem.Amount);
          break;
        }
      }

      JellySingletonHolder<SpinBar, SpinBar>.Instance.UpdateSpinsBarVisual(CkmClient.LatestPlayerImage.Spins);
      JellySingletonHolder<GUIManager, GUIManager>.Instance.UpdateCash(CkmClient.LatestPlayerImage.Cash);
      JellySingletonHolder<SlotMachine, SlotMachine>.Instance.ShowAndUpdateButton();
      JellySingletonHolder<GUIManager, GUIManager>.Instance.UpdateShields(CkmClient.LatestPlayerImage.Shields);
    }

    private void OnSpecialOfferPurchasedAnimationEnded()
    {
      // This only reports that the chest animation ended; completion waits for the separate
      // sequence-end event.
      AnimationEvents.ReportSpecialOfferChestAnimationEnd();
    }

    private void OnSpecialOfferAnimationSequenceEnd()
    {
      AnimationEvents.SpecialOfferAnimationSequenceEnd -= OnSpecialOfferAnimationSequenceEnd;
      Success();
    }

    private void LockInput()
    {
      _inputLock = InputManager.LockInput(new PirateKings.Input.InputLockRequest(PirateKings.Input.InputMode.None, "PurchaseSpecialOfferBundleCommand", "Play Purchase Animation", true));
    }

    private void UnlockInput()
    {
      InputManager.UnlockInput(_inputLock);
    }
  }
}
