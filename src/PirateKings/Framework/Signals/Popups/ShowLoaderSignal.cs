/*
 * Signal with one bool argument handed to each listener.
 */
using strange.extensions.signal.impl;

namespace PirateKings.Framework.Signals.Popups
{
	public class ShowLoaderSignal : Signal<bool>
	{

	}
}
