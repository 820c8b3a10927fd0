/*
 * Fills the upsale popup's message, both prices and the amount in one call, and forwards its
 * purchase and close clicks.
 */
using System;
using JellyTools.Extensions;
using PirateKings.Framework.Views;
using TMPro;
using UnityEngine;

namespace PirateKings.Assets.Scripts.Framework.Views.Popups
{
    /// <summary>
    /// The upsale popup: offers a bigger package (its amount and price) instead of the one the player chose.
    /// </summary>
    public class UpsalePopupView : BasePopupView
    {
        [SerializeField] private TextMeshProUGUI _messageText;
        [SerializeField] private TextMeshProUGUI _upsalePriceText;
        [SerializeField] private TextMeshProUGUI _originalPriceText;
        [SerializeField] private TextMeshProUGUI _amountText;

        public event Action PurchaseButtonPressed;

        public void SetupView(string upsaleMessage, string upsalePrice, string currencyCode, string originalPrice, long amount, InAppType itemType)
        {
            _messageText.text = upsaleMessage;
            // Only the upsale price gets the currency code appended.
            _upsalePriceText.text = string.Format("{0} {1}", upsalePrice, currencyCode);
            // The original price is shown exactly as passed, with no currency code added.
            _originalPriceText.text = originalPrice;
            // The amount gets group separators and is followed by the InAppType member's name, so
            // 100000 shows as "100,000" and then that name.
            _amountText.text = string.Format("{0:N0} {1}", amount, itemType);
        }

        public void OnPurchaseButtonClick()
        {
            PurchaseButtonPressed.SafeInvoke();
        }

        public void OnCloseClick()
        {
            ReportCloseClicked();
        }
    }
}
