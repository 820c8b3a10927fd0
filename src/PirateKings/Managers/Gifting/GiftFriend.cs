/*
 * A player wrapped as a gift recipient that can be selected and filtered by name. Changing
 * IsSelected raises SelectionChanged, but players already sent to cannot change selection. The
 * nested Comparer sorts players not yet sent to first, then by name.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using JellyTools.Extensions;

namespace PirateKings.Managers.Gifting
{
    public class GiftFriend : IFilterable
    {
        public event Action<GiftFriend> SelectionChanged;

        private bool _isSelected;

        public GiftFriend(SimplePlayer player, bool isAlreadySentTo)
        {
            PlayerData = player;
            IsAlreadySentTo = isAlreadySentTo;
        }

        public bool IsAlreadySentTo { get; set; }
        public string SecretKey  { get { return PlayerData.SecretKey; } }
        public string Name { get { return PlayerData.Name; } }
        public SimplePlayer PlayerData { get; private set; }
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                // Ignores the change when the gift was already sent or the value is unchanged, so
                // the event fires only on a real change.
                if (!IsAlreadySentTo && _isSelected != value)
                {
                    _isSelected = value;
                    SelectionChanged.SafeInvoke(this);
                }
            }
        }

        public override string ToString()
        {
            return string.Format("\n[GiftFriend]\nFriendData = {0}\nIsAlreadySentTo = {1}", PlayerData, IsAlreadySentTo);
        }

        public bool IncludedInFilter(string filter)
        {
            // Case-insensitive substring match under the invariant culture, e.g. "ann" matches
            // "Joanna". An empty filter gives index 0, so it matches every name.
            return CultureInfo.InvariantCulture.CompareInfo.IndexOf(Name, filter, CompareOptions.IgnoreCase) >= 0;
        }

        public class Comparer : IComparer<GiftFriend>
        {
            public int Compare(GiftFriend left, GiftFriend right)
            {
                // Equal status sorts by name ignoring case. Otherwise players not yet sent to come
                // first, e.g. unsent "Zed" sorts before sent "Amy".
                if (left.IsAlreadySentTo == right.IsAlreadySentTo)
                {
                    return string.Compare(left.Name, right.Name, StringComparison.InvariantCultureIgnoreCase);
                }
                if (left.IsAlreadySentTo && !right.IsAlreadySentTo)
                {
                    return 1;
                }
                return -1;
            }
        }
    }
}
