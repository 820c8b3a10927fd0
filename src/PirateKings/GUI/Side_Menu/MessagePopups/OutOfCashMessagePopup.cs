/*
 * Out-of-cash popup. Awake leaves only the error text visible. InternalShow keeps that error state
 * and fails when the shop is not initialized. Otherwise it locks input to UGUI only and reveals
 * the offer, with the out-of-cash product's price and cash amount. The Close override releases
 * that lock after the base close.
 */
using JellyTools;
using PirateKings.Assets.Scripts.Framework.Services.Billing;
using PirateKings.Framework.Services.Billing;
using PirateKings.Input;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace PirateKings.GUI.Side_Menu.MessagePopups
{
    public class OutOfCashMessagePopup : AbstractMessagePopup
    {
        [SerializeField]
        private GameObject _icon;

        [SerializeField]
        private GameObject _beams;

        [SerializeField]
        private Text _errorText;

        [SerializeField]
        private TextMeshProUGUI _amount;

        [SerializeField]
        private Text _buttonText;

        [SerializeField]
        private float _beamRotationSpeed = 5f;

        private const string PRICE_BUTTON_FORMAT = "{0} {1}";
        private const string AMOUNT_TEXT = "+{0}";

        public AnalyticsPopupData _analyticsPopupData;

        private InputLockObject _popupInputLock;

        protected override void Awake()
        {
            base.Awake();

            // Starting in the error-only state means a failed InternalShow leaves the error
            // message as the visible content.
            _errorText.gameObject.SetActive(true);

            _beams.SetActive(false);
            _amount.gameObject.SetActive(false);
            _icon.SetActive(false);

            // Default analytics data for this popup type; CloseClicked passes it to Close so the
            // logged close uses it instead of the default values.
            _analyticsPopupData = new AnalyticsPopupData(MessagePopup.PopupType.OutOfCash, PopupTrigger.None, -1, string.Empty, AnalyticsManager.ExtraData.Empty);
        }

        protected override bool InternalShow(params object[] param)
        {
            IPirateKingsShop pirateKingsShop = JellyServiceLocator.PirateKingsShop;
            if (!pirateKingsShop.IsInitialized)
            {
                // Returning false makes the base Show close the popup with Error.
                _errorText.text = PirateKingStrings.SimpleTextPopup.ConnectToStoreError;
                return false;
            }

            // Stores the lock handle so Close can pass the same handle back to UnlockInput.
            _popupInputLock = JellyServiceLocator.InputManager.LockInput(
                new InputLockRequest(InputMode.UGuiOnly,
                                     name, actionDescription:"show out of cash popup"));
            
            _beams.SetActive(true);
            _errorText.gameObject.SetActive(false);
            _icon.SetActive(true);
            _amount.gameObject.SetActive(true);
            
            string productId = OutOfCashPurchaseResponseUtil.OutOfCashProduct.ID;
            string formatedPrice = pirateKingsShop.GetFormattedPriceByExternalId(productId);
            string currencyCode = pirateKingsShop.GetCurrencyCodeByExternalId(productId);
            // The button reads as price, then a space, then the currency code.
            _buttonText.text = string.Format(PRICE_BUTTON_FORMAT, formatedPrice, currencyCode);

            // N0 adds group separators and no decimals, so 25000 becomes "25,000" (the exact
            // separator depends on culture), shown as "+25,000".
            string formatedOutOfCashAmount = OutOfCashPurchaseResponseUtil.OutOfCashAmount.ToString("N0");
            _amount.text = string.Format(AMOUNT_TEXT, formatedOutOfCashAmount);

            return true;
        }

        protected void Update()
        {
            if(_beams.activeSelf)
            {
                // Rotates around z by speed times frame time, so with a speed of 5 the beams turn
                // 5 degrees each second.
                _beams.transform.Rotate(0f, 0f, _beamRotationSpeed * Time.deltaTime);
            }
        }

        public override void CloseClicked()
        {
            JellyServiceLocator.GameplayEventBus.ReportPopupClosedClicked();

            Close(AnalyticsManager.ExtraData.PopupClosed, _analyticsPopupData);
        }

        public override void Close()
        {
            base.Close();

            // Runs after the base close so the input lock taken in InternalShow is released.
            JellyServiceLocator.InputManager.UnlockInput(_popupInputLock);
        }
    }
}
