/*
 * Signal handing each listener one ClaimTournamentGiftSignalParam object.
 */
using PirateKings.Framework.DataTypes.Tournaments;
using strange.extensions.signal.impl;

namespace PirateKings.Framework.Signals.Tournaments
{
	public class ClaimTournamentPrizesSignal : Signal<ClaimTournamentGiftSignalParam>
	{

	}
}
