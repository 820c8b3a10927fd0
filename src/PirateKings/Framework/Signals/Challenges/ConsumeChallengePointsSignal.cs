using strange.extensions.signal.impl;

namespace PirateKings.Framework.Signals.Challenges
{
	// The challenge points the server gave are ready to be shown
	public class ConsumeChallengePointsSignal : Signal
	{

	}
}
