/*
 * Parameterless signal; its dispatch carries no data to listeners.
 */
using strange.extensions.signal.impl;

namespace PirateKings.Framework.Signals.System
{
	public class CloseApplicationSignal : Signal {

	}
}
