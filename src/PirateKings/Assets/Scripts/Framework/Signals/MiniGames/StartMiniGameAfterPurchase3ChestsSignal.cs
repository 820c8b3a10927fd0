/*
 * Parameterless signal type; its identity alone tells listeners the event happened.
 */
using strange.extensions.signal.impl;

namespace PirateKings.Assets.Scripts.Framework.Signals.MiniGames
{
	public class StartMiniGameAfterPurchase3ChestsSignal : Signal
	{

	}
}
