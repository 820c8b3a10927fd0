using strange.extensions.signal.impl;

namespace PirateKings.Assets.Scripts.Framework.Signals.Billing
{
    /// <summary>
    /// Starts the billing: initializes the billing manager, then the Pirate Kings shop.
    /// </summary>
    public class InitBillingSignal : Signal
    {
    }
}
