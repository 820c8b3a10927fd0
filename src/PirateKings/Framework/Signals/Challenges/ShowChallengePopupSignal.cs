using strange.extensions.signal.impl;

namespace PirateKings.Framework.Signals.Challenges
{
	// Opens the active challenge's popup; carries what triggered it
	public class ShowChallengePopupSignal : Signal<PopupTrigger>
	{

	}
}
