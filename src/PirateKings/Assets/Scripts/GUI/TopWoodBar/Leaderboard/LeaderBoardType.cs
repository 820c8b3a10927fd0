/*
 * Leaderboard choices; Global is zero, and None is the last member, so None is not the default.
 */
namespace PirateKings.Assets.Scripts.GUI.TopWoodBar.Leaderboard
{
	public enum LeaderBoardType
	{
		Global,
		Friends,
		None
	}
}
