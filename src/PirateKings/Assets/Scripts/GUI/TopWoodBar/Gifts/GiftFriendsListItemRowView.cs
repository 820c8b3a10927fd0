/*
 * Virtual list row view specialised to GiftFriend entries, adding no members of its own.
 */
namespace PirateKings.Assets.Scripts.GUI.TopWoodBar.Gifts
{
    public class GiftFriendsListItemRowView : PirateKings.Assets.Scripts.GUI.VirtualItemList.VirtualListItemRowView<PirateKings.Managers.Gifting.GiftFriend>
    {
    }
}
