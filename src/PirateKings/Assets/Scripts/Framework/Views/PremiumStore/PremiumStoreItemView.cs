using JellyTools;
using TMPro;
using UnityEngine;

namespace PirateKings.Assets.Scripts.Framework.Views.PremiumStore
{
    /// <summary>
    /// An item of the premium store's list in its plainest form: what it gives and its price; a click reports it
    /// (the store buys it).
    /// </summary>
    public class PremiumStoreItemView : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI _amountText;
        [SerializeField] private TextMeshProUGUI _priceText;

        public PremiumItem Item { get; private set; }

        public void SetItem(PremiumItem item, string price, string currencyCode)
        {
            Item = item;
            name = item.ID;
            _amountText.text = string.Format("{0} {1}", item.Amount, item.Type);
            _priceText.text = string.Format("{0} {1}", price, currencyCode);
        }

        public void OnClick()
        {
            JellyServiceLocator.GameplayEventBus.ReportPremiumItemClicked(Item);
        }
    }
}
