/*
 * Holds a leaderboard id along with its ranked positions and the prize rules for each position.
 */
namespace Web_Service.ServerObjects.DataObjects
{
    using System.Collections.Generic;

    public class TournamentLeaderboard
    {
        public string LeaderboardId;
        public List<TournamentLeaderboardPosition> Positions;
        public List<TournamentLeaderboardPositionPrize> LeaderBoardPositionPrize;
    }
}
