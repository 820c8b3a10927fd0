/*
 * Fills the promotion popup's message, price and amount texts in one call and forwards its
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
    /// The triggered promotion popup (after leaving the store without a purchase): a message and a package to buy.
    /// </summary>
    public class TriggeredPromoPopupView : BasePopupView
    {
        [SerializeField] private TextMeshProUGUI _messageText;
        [SerializeField] private TextMeshProUGUI _priceText;
        [SerializeField] private TextMeshProUGUI _amountText;

        public event Action PurchaseButtonPressed;

        public void SetupView(string message, string price, string currencyCode, long amount, InAppType itemType)
        {
            _messageText.text = message;
            // The price comes first, then a space, then the currency code.
            _priceText.text = string.Format("{0} {1}", price, currencyCode);
            // The amount gets group separators and is followed by the InAppType member's name, so
            // 50000 shows as "50,000" and then that name.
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
