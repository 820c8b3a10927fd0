/*
 * Signal delivering a ShowPremiumStoreSignalData: the in-app type plus analytics values for the
 * button that opened the store, and promo popup extra text.
 */
using strange.extensions.signal.impl;

namespace PirateKings.Assets.Scripts.Framework.Signals.PremiumStore
{
  public class ShowPremiumStoreSignal : Signal<ShowPremiumStoreSignalData>
  {
  }

  public class ShowPremiumStoreSignalData
  {
    public InAppType InAppType { get; set; }
    public AnalyticsManager.ExtraData StoreButtonId { get; set; }
    public PremiumStoreAnalytics.OpenStoreButton ButtonUsedToOpenStore { get; set; }
    public string PromoPopupExtraData { get; set; }
  }
}
