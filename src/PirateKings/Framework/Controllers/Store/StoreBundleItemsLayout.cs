/*
 * Fills a fixed array of inspector-assigned slots from a list of bundle items, matching them by
 * index: slot i shows item i's formatted amount, or hides when there is no item i. Null slots,
 * roots and texts are skipped, not treated as errors.
 */
using System;
using System.Collections.Generic;
using PirateKings.Framework.DataTypes.Store;
using TMPro;
using UnityEngine;

namespace PirateKings.Framework.Controllers.Store
{
    /// <summary>
    /// A layout of the bundle's items (one to four) shown out of the purchased chest: each slot shows an item's amount.
    /// </summary>
    public class StoreBundleItemsLayout : MonoBehaviour
    {
        [Serializable]
        public class ItemSlot
        {
            public GameObject Root;
            public TextMeshProUGUI AmountText;
        }

        [SerializeField] private ItemSlot[] _slots = new ItemSlot[0];

        public void ConfigureLayout(IList<BundleItem> items)
        {
            gameObject.SetActive(true);
            for (int i = 0; i < _slots.Length; i++)
            {
                ItemSlot slot = _slots[i];
                if (slot == null)
                {
                    continue;
                }

                // Example: with three slots and two items, slots 0 and 1 show and slot 2 hides. A
                // null list or a null entry also hides its slot.
                bool hasItem = items != null && i < items.Count && items[i] != null;
                if (slot.Root != null)
                {
                    slot.Root.SetActive(hasItem);
                }
                // A hidden slot keeps its old text; only slots that show an item get rewritten.
                if (hasItem && slot.AmountText != null)
                {
                    slot.AmountText.text = items[i].GetFormatedAmount();
                }
            }
        }

        public void HideAllItems()
        {
            foreach (ItemSlot slot in _slots)
            {
                if (slot != null && slot.Root != null)
                {
                    slot.Root.SetActive(false);
                }
            }
        }
    }
}
