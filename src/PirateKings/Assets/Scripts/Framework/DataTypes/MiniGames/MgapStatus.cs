/*
 * Claim states; None is zero and is separate from both Claimed and UnClaimed.
 */
namespace PirateKings.Assets.Scripts.Framework.DataTypes.MiniGames
{
	public enum MgapStatus
	{
		None,
		Claimed,
		UnClaimed
	}
}
