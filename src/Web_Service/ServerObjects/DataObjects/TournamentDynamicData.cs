/*
 * Holds a tournament's asset bundle id, its version and its list of actions.
 */
using PirateKings.Framework.DataTypes.Tournaments;

namespace Web_Service.ServerObjects.DataObjects
{
	using System.Collections.Generic;

	public class TournamentDynamicData
	{
		public string AssetBundleId;
		public int AssetBundleVer;
		public List<TournamentAction> TournamentActions;
	}
}
