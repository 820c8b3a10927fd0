/*
 * Signal passing the PromoPopupSerialNumberType of the affected promo popup.
 */
using PirateKings.Framework.DataTypes;
using strange.extensions.signal.impl;

namespace PirateKings.Framework.Signals.Popups
{
  public class FailedToLoadPromoPopup : Signal<PromoPopupSerialNumberType>
  {
  }
}
