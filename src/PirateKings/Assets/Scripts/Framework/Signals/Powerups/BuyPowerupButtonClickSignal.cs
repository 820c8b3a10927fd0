/*
 * Signal that hands listeners one BuyPowerupButtonClickSignalData: which powerup, the icon
 * GameObject tied to the click, and the purchase trigger type. The data class is a plain settable
 * holder with no checks.
 */
using PirateKings.Assets.Scripts.Framework.DataTypes.Powerups;
using PirateKings.InAppPurchase;
using strange.extensions.signal.impl;
using UnityEngine;

namespace PirateKings.Assets.Scripts.Framework.Signals.Powerups
{
  public class BuyPowerupButtonClickSignal : Signal<BuyPowerupButtonClickSignalData>
  {
  }

  public class BuyPowerupButtonClickSignalData
  {
    public PowerupType PowerupType { get; set; }
    public GameObject PowerupIcon { get; set; }
    public PurchaseTriggerType PurchaseTriggerType { get; set; }
  }
}
