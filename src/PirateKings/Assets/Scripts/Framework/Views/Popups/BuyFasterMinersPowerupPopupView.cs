/*
 * Fills the faster-miners offer's texts and forwards its two button clicks: purchase through
 * PurchaseButtonClicked, and close through the base popup's close report. SetSale and SetNonSale
 * toggle the sale badge, and the caller picks one of them per offer. SetNonSale only hides the
 * badge and leaves the discount text as it was.
 */
using System;
using JellyTools.Extensions;
using PirateKings.Framework.Views;
using TMPro;
using UnityEngine;

namespace PirateKings.Assets.Scripts.Framework.Views.Popups
{
    /// <summary>
    /// The "faster miners" powerup offer: description, price, sale badge and a buy button.
    /// </summary>
    public class BuyFasterMinersPowerupPopupView : BasePopupView
    {
        [SerializeField] private TextMeshProUGUI _price;
        [SerializeField] private TextMeshProUGUI _description;
        [SerializeField] private TextMeshProUGUI _saleDiscount;
        [SerializeField] private GameObject _saleBadge;

        public event Action PurchaseButtonClicked;

        public void SetPopupPrice(string formattedPrice, string currencyCode)
        {
            // The text is the formatted price, a space, then the currency code, for example "4.99
            // USD".
            _price.text = string.Format("{0} {1}", formattedPrice, currencyCode);
        }

        public void SetPopupDescription(string description)
        {
            _description.text = description;
        }

        public void SetSale(string discountAmount)
        {
            _saleBadge.SetActive(true);
            // The discount is shown exactly as passed; no percent sign or format is added here.
            _saleDiscount.text = discountAmount;
        }

        public void SetNonSale()
        {
            _saleBadge.SetActive(false);
        }

        // Button clicks (UI events)
        public void OnPurchaseButtonClicked()
        {
            PurchaseButtonClicked.SafeInvoke();
        }

        public void OnCloseButtonClicked()
        {
            ReportCloseClicked();
        }
    }
}
