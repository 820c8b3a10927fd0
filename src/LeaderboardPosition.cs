/*
 * Stores two integer leaderboard positions, friends and global, as settable properties.
 */
using Assets.Scripts.Utils;

public class LeaderboardPosition
{
	#region Properties

	public int FriendsPosition { get; set; }
	public int GlobalPosition { get; set; }
	#endregion
}
