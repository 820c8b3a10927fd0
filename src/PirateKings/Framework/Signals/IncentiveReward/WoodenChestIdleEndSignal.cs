/*
 * Empty signal subclass, dispatched to its listeners with no arguments.
 */
using strange.extensions.signal.impl;

namespace PirateKings.Framework.Signals.IncentiveReward
{
	public class WoodenChestIdleEndSignal : Signal
	{

	}
}
