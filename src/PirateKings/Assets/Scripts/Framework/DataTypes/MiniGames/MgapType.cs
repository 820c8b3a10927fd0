/*
 * Two kinds: None is zero and MGAP_3chests is one.
 */
namespace PirateKings.Assets.Scripts.Framework.DataTypes.MiniGames
{
	public enum MgapType
	{
		None,
		MGAP_3chests
	}
}
