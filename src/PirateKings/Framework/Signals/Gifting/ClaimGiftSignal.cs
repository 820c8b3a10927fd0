using strange.extensions.signal.impl;

namespace PirateKings.Framework.Signals.Gifting
{
	// Claims a gift; carries the gift id (ClaimGiftCommand)
	public class ClaimGiftSignal : Signal<string>
	{

	}
}
