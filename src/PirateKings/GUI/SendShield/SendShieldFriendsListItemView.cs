using PirateKings.Assets.Scripts.GUI.VirtualItemList;
using TMPro;
using UnityEngine;

namespace PirateKings.GUI.SendShield
{
    /// <summary>
    /// A friend of the send-shield popup's list: the name and a selected mark; a click selects the friend.
    /// </summary>
    public class SendShieldFriendsListItemView : VirtualListItemView<ShieldGiftFriend>
    {
        [SerializeField] private TextMeshProUGUI _friendName;
        [SerializeField] private GameObject _selectedMark;

        public override void Refresh(ShieldGiftFriend friend)
        {
            base.Refresh(friend);
            _friendName.text = friend.Name;
            _selectedMark.SetActive(friend.IsSelected);
        }

        // Button click (UI event)
        public void OnFriendClicked()
        {
            Data.Select();
            _selectedMark.SetActive(true);
        }
    }
}
