/*
 * Virtual item list specialised to GiftFriend entries, adding no members of its own.
 */
namespace PirateKings.Assets.Scripts.GUI.TopWoodBar.Gifts
{
    public class GiftFriendsList : PirateKings.Assets.Scripts.GUI.VirtualItemList.VirtualItemList<PirateKings.Managers.Gifting.GiftFriend>
    {
    }
}
