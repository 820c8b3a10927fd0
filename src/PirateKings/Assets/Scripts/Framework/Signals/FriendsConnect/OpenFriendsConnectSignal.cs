using strange.extensions.signal.impl;

namespace PirateKings.Assets.Scripts.Framework.Signals.FriendsConnect
{
	// Opens the maties screen; carries where it was opened from (analytics)
	public class OpenFriendsConnectSignal : Signal<string>
	{

	}
}
