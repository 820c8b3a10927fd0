/*
 * Six top bar contents; Leaderboard is the zero default and FriendsConnect is five.
 */
namespace PirateKings.Assets.Scripts.GUI.TopWoodBar
{
	public enum TopWoodBarContentType
	{
		Leaderboard,
		Gifting,
		PremiumStore,
		Attack,
		Steal,
		FriendsConnect
	}
}
