/*
 * Argument-free signal; the trigger, the popup to show and the nav-button flag are public fields
 * on the instance.
 */
using PirateKings.Framework.DataTypes;
using strange.extensions.signal.impl;

namespace PirateKings.Framework.Signals.Popups
{
  public class ShowPromoPopupSignal : Signal
  {
    
    public PromoPopupTriggerType Trigger;
    public PromoPopupSerialNumberType PopupToShow;
    public bool TriggeredByNavButon;
  }
}
