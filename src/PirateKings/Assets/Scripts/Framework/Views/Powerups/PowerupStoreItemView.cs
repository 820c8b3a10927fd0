using System;
using JellyTools.Extensions;
using PirateKings.Assets.Scripts.Framework.DataTypes.Powerups;
using strange.extensions.mediation.impl;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace PirateKings.Assets.Scripts.Framework.Views.Powerups
{
    /// <summary>
    /// One timed powerup of the powerup store: icon, name, description, price (with the sale discount),
    /// and the remaining time while the powerup runs (the buy button is off then).
    /// </summary>
    public class PowerupStoreItemView : View
    {
        [SerializeField] private PowerupType _powerupType;
        [SerializeField] private GameObject _icon;
        [SerializeField] private Image _iconImage;
        [SerializeField] private TextMeshProUGUI _name;
        [SerializeField] private TextMeshProUGUI _description;
        [SerializeField] private TextMeshProUGUI _price;
        [SerializeField] private TextMeshProUGUI _discount;
        [SerializeField] private Button _buyButton;
        [SerializeField] private StopWatch _stopWatch;

        public event Action BuyButtonClicked;

        // Set in the prefab, or by the store that lists the powerups
        public PowerupType PowerupType
        {
            get { return _powerupType; }
            set { _powerupType = value; }
        }

        public GameObject Icon
        {
            get { return _icon; }
        }

        public void SetView(TimedPowerup powerup, Sprite icon)
        {
            _iconImage.sprite = icon;
            // its buy button is named after the product it buys, as the premium store's items are
            _buyButton.name = powerup.PremiumItemID;
            _name.text = powerup.Name;
            _description.text = powerup.Description;
        }

        public void SetItemPrice(string price, string currencyCode, PremiumItem premiumItem)
        {
            _price.text = string.Format("{0} {1}", price, currencyCode);

            bool isOnSale = premiumItem != null && premiumItem.ItemDiscountAmount > 0;
            _discount.gameObject.SetActive(isOnSale);
            if (isOnSale)
            {
                _discount.text = premiumItem.ItemDiscountAmount + "%";
            }
        }

        public void StartPowerup(int remainingSeconds, int durationInSeconds)
        {
            _buyButton.interactable = false;
            _stopWatch.gameObject.SetActive(true);
            _stopWatch.SetRemainingSeconds(remainingSeconds);
        }

        public void StopPowerup()
        {
            _buyButton.interactable = true;
            _stopWatch.gameObject.SetActive(false);
        }

        // Button click (UI event)
        public void OnBuyButtonClicked()
        {
            BuyButtonClicked.SafeInvoke();
        }
    }
}
