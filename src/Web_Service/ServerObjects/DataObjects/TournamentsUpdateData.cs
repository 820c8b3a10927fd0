/*
 * Carries one tournament's update: ids, remaining seconds, detailed action, current score and
 * points earned.
 */
using PirateKings.Framework.DataTypes.Tournaments;

namespace Web_Service.ServerObjects.DataObjects
{
	public class TournamentsUpdateData
	{		
		public string TournamentId;
        public string LeaderboardId;
        public long RemaningTimeInSec;
        public TournamentActionDetalied DetailedAction;
		public int Score;
		public int EarnedPoints;
	}
}
