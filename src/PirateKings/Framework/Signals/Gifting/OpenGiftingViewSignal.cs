using strange.extensions.signal.impl;

namespace PirateKings.Framework.Signals.Gifting
{
	// Opens the gift screen; carries the trigger name (analytics)
	public class OpenGiftingViewSignal : Signal<string>
	{

	}
}
