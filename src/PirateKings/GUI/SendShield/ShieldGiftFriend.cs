using System;
using System.Collections.Generic;
using System.Globalization;
using JellyTools.Extensions;

namespace PirateKings.GUI.SendShield
{
    /// <summary>
    /// A friend row of the send-shield popup: one friend can be selected at a time to receive the 4th shield.
    /// </summary>
    public class ShieldGiftFriend
    {
        public event Action<ShieldGiftFriend> Selected;

        public ShieldGiftFriend(SimplePlayer player)
        {
            PlayerData = player;
        }

        public SimplePlayer PlayerData { get; private set; }
        public string SecretKey { get { return PlayerData.SecretKey; } }
        public string Name { get { return PlayerData.Name; } }
        public bool IsSelected { get; private set; }

        // The row was clicked
        public void Select()
        {
            if (IsSelected)
            {
                return;
            }
            IsSelected = true;
            Selected.SafeInvoke(this);
        }

        // Another friend was selected
        public void Deselect()
        {
            IsSelected = false;
        }

        public bool IncludedInFilter(string filter)
        {
            return CultureInfo.InvariantCulture.CompareInfo.IndexOf(Name, filter, CompareOptions.IgnoreCase) >= 0;
        }

        public class ShieldGiftFriendComparer : IComparer<ShieldGiftFriend>
        {
            public int Compare(ShieldGiftFriend left, ShieldGiftFriend right)
            {
                return string.Compare(left.Name, right.Name, StringComparison.InvariantCultureIgnoreCase);
            }
        }
    }
}
