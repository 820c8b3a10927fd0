/*
 * Buys a powerup through the store in response to a buy-button signal, keeping the command alive
 * across asynchronous steps. Execute retains the command, locks input and shows the loader, then
 * looks up the powerup by type and hands it to PurchasePowerup, which sends a store purchase whose
 * result arrives in OnPurchaseEnd. A success plays purchase effects and finishes in OnFxComplete
 * with Release; a failure ends in Fail. Release and Fail both hide the loader and unlock input, so
 * either exit clears what Execute set up. Subclasses override PurchasePowerup and reuse the later
 * callbacks.
 */
namespace PirateKings.Assets.Scripts.Framework.Commands.Powerups
{
  using PirateKings.Assets.Scripts.Framework.DataTypes.Billing;
  using PirateKings.Assets.Scripts.Framework.DataTypes.Powerups;
  using PirateKings.Assets.Scripts.Framework.Services;
  using PirateKings.Assets.Scripts.Framework.Signals.Powerups;
  using PirateKings.Framework.Services;
  using PirateKings.Framework.Services.Billing;
  using strange.extensions.command.impl;

  public class BuyPowerupCommand : Command
  {
    [Inject]
    public PowerupFxManager PowerupFxManager { get; set; }

    [Inject]
    public ICoroutineService CoroutineService { get; set; }

    [Inject]
    public PirateKings.Game.Events.IPowerupsEventBus PowerupsEventBus { get; set; }

    [Inject]
    public IPowerupManager PowerupManager { get; set; }

    [Inject]
    public PirateKings.Input.ILegacyInputManager InputManager { get; set; }

    [Inject]
    public IPopupManager PopupManager { get; set; }

    [Inject]
    public IPirateKingsShop PirateKingsShop { get; set; }

    /// <summary>
    /// Handle from LockInput, later passed back to UnlockInput by Release or Fail.
    /// </summary>
    private PirateKings.Input.InputLockObject _inputLock;

    protected readonly BuyPowerupButtonClickSignalData _powerupData;

    public BuyPowerupCommand(BuyPowerupButtonClickSignalData data)
    {
      _powerupData = data;
    }

    public override void Execute()
    {
      // Retain keeps the command alive past Execute until Release or Fail is called from an
      // asynchronous callback.
      Retain();
      LockInput();
      PopupManager.ShowLoader();

      PowerupManager.GetPowerUpByType(_powerupData.PowerupType).Then(powerup => { PurchasePowerup(powerup); });
    }

    protected virtual void PurchasePowerup(PowerupBase powerup)
    {
      if (powerup == null)
      {
        // No powerup matched the requested type, so the command ends as failed; Fail hides the
        // loader and unlocks input.
        Fail();
        return;
      }

      AnalyticsManager.LogInAppMultiplierAndDuration(powerup);

      var internalId = powerup.PremiumItemID;
      // The store works with external ids, so the powerup's internal premium item id is mapped
      // before the request is built.
      var externalId = PirateKingsShop.GetExternalIdByInternalId(internalId);

      var request = new BuyProductRequest(externalId, internalId, _powerupData.PurchaseTriggerType, string.Empty, string.Empty);
      PirateKingsShop
        .BuyProduct(request)
        .Then(resultType => { OnPurchaseEnd(resultType); });
    }

    public override void Release()
    {
      PopupManager.HideLoader();
      UnlockInput();
      base.Release();
    }

    public override void Fail()
    {
      PopupManager.HideLoader();
      UnlockInput();
      base.Fail();
    }

    private void LockInput()
    {
      _inputLock = InputManager.LockInput(new PirateKings.Input.InputLockRequest(PirateKings.Input.InputMode.None, "Buy powerup", "Buy powerup", false));
    }

    private void UnlockInput()
    {
      InputManager.UnlockInput(_inputLock);
    }

    protected virtual void OnPurchaseEnd(DataTypes.Billing.BuyProductResultType result)
    {
      PopupManager.HideLoader();
      if (result == DataTypes.Billing.BuyProductResultType.Success)
      {
        // On success the powerups are reloaded; MinersSpeed then gets its own animation while
        // every other type plays the bottle effect, and both end in OnFxComplete.
        PowerupManager.ReloadPowerups();
        switch (_powerupData.PowerupType)
        {
          case DataTypes.Powerups.PowerupType.MinersSpeed:
            PowerupsEventBus.ReportBeforePowerupAnimationBegins(_powerupData.PowerupType);
            PowerupFxManager.PlayFastMinersPurchaseAnimation(OnFxComplete);
            break;
          default:
            PowerupFxManager.PlayStorePowerupPurchasedFx(_powerupData.PowerupIcon,
              _powerupData.PowerupType, OnBottleAnimationOnReachedCenter, OnFxComplete);
            break;
        }
      }
      else
      {
        // Any non-success result reports the failure, shows a 3-second message and ends with Fail.
        PowerupsEventBus.ReportPowerupPurchaseFailed(_powerupData.PowerupType);
        JellySingletonHolder<GUIManager, GUIManager>.Instance.FinalizePurchaseProcess();
        PopupManager.ShowTextMessage(PirateKingStrings.SimpleTextPopup.PurchaseFailure, false, 3f);
        Fail();
      }
    }

    protected void OnBottleAnimationOnReachedCenter()
    {
      PopupManager.RequestPopupClose(PirateKings.Framework.DataTypes.PopupNamesType.PowerupsStore);
    }

    protected void OnFxComplete()
    {
      PowerupsEventBus.ReportPowerupSucccessfullyPurchased(_powerupData.PowerupType);
      Release();
    }
  }
}
