/*
 * Payload-free Strange signal; dispatching it runs the listeners added to it.
 */
using strange.extensions.signal.impl;

namespace PirateKings.Assets.Scripts.Framework.Signals.MiniGames
{
	public class MiniGameAfterPurchase3ChestsPlayedSignal : Signal
	{

	}
}
