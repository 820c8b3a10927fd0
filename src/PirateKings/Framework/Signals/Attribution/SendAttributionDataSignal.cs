using strange.extensions.signal.impl;

namespace PirateKings.Framework.Signals.Attribution
{
	// Asks for the install attribution data (AppsFlyer) and sends it to analytics; carries nothing
	public class SendAttributionDataSignal : Signal
	{

	}
}
