namespace PirateKings.GUI.SendShield
{
    // A row of the send-shield popup's recycled friends list
    public class SendShieldFriendsListItemRowView : PirateKings.Assets.Scripts.GUI.VirtualItemList.VirtualListItemRowView<ShieldGiftFriend>
    {
    }
}
