namespace PirateKings.GUI.SendShield
{
    // The recycled friends list of the send-shield popup
    public class SendShieldFriendsList : PirateKings.Assets.Scripts.GUI.VirtualItemList.VirtualItemList<ShieldGiftFriend>
    {
    }
}
