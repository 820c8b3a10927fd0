/*
 * Signal without arguments; listeners get no data beyond the dispatch itself.
 */
using strange.extensions.signal.impl;

namespace PirateKings.Assets.Scripts.Framework.Signals.PremiumStore
{
	public class PurchaseSpecialOfferBundleSignal : Signal
	{

	}
}
