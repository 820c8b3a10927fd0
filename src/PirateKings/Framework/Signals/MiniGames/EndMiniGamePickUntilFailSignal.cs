/*
 * Argument-free signal type used purely as a dispatch notification.
 */
using strange.extensions.signal.impl;

namespace PirateKings.Framework.Signals.MiniGames
{
	public class EndMiniGamePickUntilFailSignal : Signal
	{

	}
}
