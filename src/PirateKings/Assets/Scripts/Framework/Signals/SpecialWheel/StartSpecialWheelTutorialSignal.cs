/*
 * Argument-free signal; all it tells listeners is that Dispatch was called.
 */
using strange.extensions.signal.impl;

namespace PirateKings.Assets.Scripts.Framework.Signals.SpecialWheel
{
	public class StartSpecialWheelTutorialSignal : Signal
	{
		
	}
}
