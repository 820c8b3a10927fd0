using System;
using Assets.Scripts.Web_Service.ServerObjects.Responses;
using JellyTools;

/// <summary>
/// Loads the leaderboard (global high scores, the player's Facebook friends, the player's positions) from the game
/// server and keeps the latest valid one.
/// </summary>
public class LeaderboardDataManager
{
    public LeaderboardData LeaderboardData { get; private set; }

    public void GetLeaderboardData(Action<LeaderboardData> callback)
    {
        string[] friendsFbIds = null;
        var pirateKingsFacebook = JellyServiceLocator.PirateKingsFacebook;
        if (pirateKingsFacebook != null && pirateKingsFacebook.IsLoggedIn)
        {
            friendsFbIds = pirateKingsFacebook.PlayingFriendsIds;
        }

        JellyServiceLocator.CkmClient.GetLeaderboardData(response =>
        {
            if (response.IsValid)
            {
                LeaderboardData = response;
            }
            else
            {
                Debugger.Log("LeaderboardDataManager: couldn't load the leaderboard", Debugger.LogLevelType.Warn);
            }

            if (callback != null)
            {
                callback(response);
            }
        }, friendsFbIds);
    }
}
