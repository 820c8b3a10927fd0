/*
 * Signal passing a string, a bool and a float, in that order.
 */
using strange.extensions.signal.impl;

namespace PirateKings.Framework.Signals.Popups
{
	public class ShowTextMessageSignal : Signal<string, bool, float>
	{

	}
}
