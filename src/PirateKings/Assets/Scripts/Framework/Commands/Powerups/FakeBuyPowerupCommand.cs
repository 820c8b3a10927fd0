/*
 * Replaces the store purchase with a debug purchase, so powerup flows can run without billing.
 */
using PirateKings.Assets.Scripts.Framework.DataTypes.Powerups;
using PirateKings.Assets.Scripts.Framework.Signals.Powerups;
using PirateKings.Framework.ScriptableObjectTypes;

namespace PirateKings.Assets.Scripts.Framework.Commands.Powerups
{

  public class FakeBuyPowerupCommand : BuyPowerupCommand
  {
    public FakeBuyPowerupCommand(BuyPowerupButtonClickSignalData data) : base(data)
    {
    }

    protected override void PurchasePowerup(PowerupBase powerup)
    {
      // OnPurchaseEnd is passed as the callback, so the usual success and failure handling follows
      // the debug result.
      FakePowerupsManagerResponseData.Instance.MakeDebugPurchase(powerup.Type, OnPurchaseEnd);
    }
  }
}
