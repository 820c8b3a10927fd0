using PirateKings.Assets.Scripts.Framework.DataTypes.Billing;
using RSG;
using strange.extensions.signal.impl;

namespace PirateKings.Assets.Scripts.Framework.Signals.Billing
{
    /// <summary>
    /// Buys a product: the request and the promise resolved with the purchase's result.
    /// </summary>
    public class BuyProductSignal : Signal<BuyProductRequest, Promise<BuyProductResultType>>
    {
    }
}
