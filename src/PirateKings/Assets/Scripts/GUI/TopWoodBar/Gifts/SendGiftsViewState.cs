/*
 * Three send-gift view states; GiftSelection is zero and GiftSent is two.
 */
namespace PirateKings.Assets.Scripts.GUI.TopWoodBar.Gifts
{
	public enum SendGiftsViewState
	{
		GiftSelection,
		FriendSelection,
		GiftSent
	}
}
