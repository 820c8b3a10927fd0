/*
 * No-argument signal type; the dispatch alone is the message.
 */
using strange.extensions.signal.impl;

namespace PirateKings.Framework.Signals.Tournaments
{
	public class ConsumeTournamentPointsSignal : Signal
	{
		
	}
}
