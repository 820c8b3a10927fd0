/*
 * Leaderboard reply derived from BaseServerResponse: global and friend score arrays of
 * SimplePlayer plus a LeaderboardPosition.
 */
using Assets.Scripts.Web_Service.ServerObjects;

namespace Assets.Scripts.Web_Service.ServerObjects.Responses
{
	public class LeaderboardData : BaseServerResponse
	{
	    public SimplePlayer[]		GlobalHighScores;
		public SimplePlayer[]		FriendScores;
		public LeaderboardPosition	LeaderboardPosition;
	}
}
