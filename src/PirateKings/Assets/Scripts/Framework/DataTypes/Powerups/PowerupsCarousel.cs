/*
 * Keeps an ordered list of distinct powerup icon types with a cursor that cycles through them, and
 * raises events when icons are added or removed and when the cycle wraps. Adding or removing an
 * icon resets the cursor to 0. MoveNext advances the cursor with wrap-around, and
 * GetCurrentIconData reads the item under it. The first-added and last-removed events fire before
 * the per-icon added and removed events.
 */
using System;
using System.Collections.Generic;
using PirateKings.Framework.DataTypes.Powerups;
using PirateKings.Assets.Scripts.Framework.DataTypes.Powerups.Extensions;
using PirateKings.GUI;

namespace PirateKings.Assets.Scripts.Framework.DataTypes.Powerups
{
    using global::JellyTools.Extensions;

    public class PowerupsCarousel
    {
        public event Action NewLoopStarted;
        public event Action<PowerupIconType> PowerupIconAdded;
        public event Action<PowerupIconType> PowerupIconRemoved;
        public event Action AddedFirstPowerup;
        public event Action RemovedLastPowerup;
        public class PowerupIconItem
        {
            public PowerupIconItem(PowerupIconType type)
            {
                this.Type = type;
            }

            public PowerupIconType Type { get; private set; }
        }

        /// <summary>
        /// Kept in insertion order; AddPowerup keeps each type at most once.
        /// </summary>
        private readonly IList<PowerupIconItem> _internalList = new List<PowerupIconItem>();
        /// <summary>
        /// Stays a valid index while the list is non-empty, because every add and remove resets it
        /// to 0.
        /// </summary>
        private int _currentPowerupIndex;

        public int ItemsCount
        {
            get
            {
                return _internalList.Count;
            }
        }

        public int AddPowerup(PowerupIconType powerup)
        {
            if (Contains(powerup))
            {
                // A duplicate returns -1 and raises no events.
                return -1;
            }

            var newIconItem = new PowerupIconItem(powerup);

            var prevCount = this._internalList.Count;
            this._internalList.Add(newIconItem);

            bool isAddingFirstPowerup = prevCount == 0 && this._internalList.Count > 0;
            if (isAddingFirstPowerup)
            {
                this.AddedFirstPowerup.SafeInvoke();
            }

            // New items go at the end, yet the cursor restarts at the front.
            _currentPowerupIndex = 0;

            this.PowerupIconAdded.SafeInvoke(powerup);

            // Always 0 here: this is the cursor index, not the position of the new item.
            return _currentPowerupIndex;
        }

        public void Remove(PowerupIconType type)
        {
            if (_internalList.Count <= 0)
            {
                return;
            }

            int indexOfType = GetIndexOf(type);
            if (indexOfType < 0)
            {
                // Removing a type that is not in the list does nothing and raises no events.
                return;
            }

            var prevCount = this._internalList.Count;
            _internalList.RemoveAt(indexOfType);

            bool isRemovingLastPowerup = _internalList.Count <= 0 && prevCount > 0;
            if (isRemovingLastPowerup)
            {
                this.RemovedLastPowerup.SafeInvoke();
            }

            // Resetting after a removal keeps the cursor in range, since removing the last item
            // could otherwise leave it past the end.
            _currentPowerupIndex = 0;

            this.PowerupIconRemoved.SafeInvoke(type);
        }

        public void Reset()
        {
            _currentPowerupIndex = 0;
        }

        public PowerupIconItem MoveNext()
        {
            if (_internalList.Count <= 0)
            {
                return null;
            }

            // A single item is returned without moving the cursor or raising NewLoopStarted.
            if (_internalList.Count == 1)
            {
                return _internalList[0];
            }

            int prevIndex = this._currentPowerupIndex;

            // Example with 3 items: from cursor 0, calls return item 1, then item 2, then wrap to
            // item 0.
            _currentPowerupIndex = (_currentPowerupIndex + 1) % _internalList.Count;

            int newIndex = this._currentPowerupIndex;

            // Wrapping always comes from the last index, which is at least 1 here, so this fires
            // once per full cycle.
            bool isStartingNewLoop = prevIndex > 0 && newIndex == 0;
            if (isStartingNewLoop)
            {
                this.NewLoopStarted.SafeInvoke();
            }

            return _internalList[_currentPowerupIndex];
        }

        private int GetIndexOf(PowerupIconType type)
        {
            // Linear scan that returns -1 when the type is absent.
            if (_internalList.Count <= 0)
            {
                return -1;
            }

            for (int i = 0; i < _internalList.Count; i++)
            {
                PowerupIconItem itemAt = _internalList[i];
                if (itemAt.Type == type)
                {
                    return i;
                }
            }

            return -1;
        }

        private bool Contains(PowerupIconType type)
        {
            foreach (PowerupIconItem itemAt in _internalList)
            {
                if (itemAt.Type == type)
                {
                    return true;
                }
            }

            return false;
        }

        public PowerupIconItem GetCurrentIconData()
        {
            if (ItemsCount <= 0)
            {
                // An empty list gives null.
                return null;
            }
            return _internalList[this._currentPowerupIndex];
        }
    }
}
