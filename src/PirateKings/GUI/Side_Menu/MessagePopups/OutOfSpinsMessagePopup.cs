/*
 * Out-of-spins popup. Awake picks a title from the current spin count and hides the offer.
 * InternalShow fails when the shop is not initialized, leaving the error text. Otherwise it
 * reveals the offer and starts a once-per-second countdown to the next free spin. It then chooses
 * a package (funnel or default), checks that it exists in the shop, fills the analytics data, logs
 * the opening and writes the price and amount. The countdown closes the popup when little time
 * remains. Because the popup type is OutOfSpins, the base Close cancels the countdown.
 */
using PirateKings.Assets.Scripts.Debug.CrashlyticsCustomLogs;
using JellyTools;
using JellyTools.Utils;
using PirateKings.Framework.Services;
using PirateKings.Framework.Services.Billing;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace PirateKings.GUI.Side_Menu.MessagePopups
{
    public class OutOfSpinsMessagePopup : AbstractMessagePopup
    {
        [SerializeField]
        private GameObject _icon;

        [SerializeField]
        private GameObject _beams;

        [SerializeField]
        private GameObject _purchaseContainer;

        [SerializeField]
        private GameObject _limitedOffer;

        [SerializeField]
        private Text _spinWaitTime;

        [SerializeField]
        private Text _errorText;

        [SerializeField]
        private Text _amount;

        [SerializeField]
        private Text _buttonText;

        [SerializeField]
        private float _beamRotationSpeed = 5f;

        [SerializeField]
        private Text _NoSpinsTitle;

        [SerializeField] 
        private Text _NotEnoughSpinsTitle;

        private const string PRICE_BUTTON_FORMAT = "{0} {1}";
        private const string AMOUNT_TEXT = "+{0}";

        /// <summary>
        /// Filled with the item id, trigger and bet multiplier in InternalShow; logged on opening
        /// and passed to Close from CloseClicked.
        /// </summary>
        public AnalyticsPopupData _analyticsPopupData;

        protected override void Awake()
        {
            base.Awake();

            // Awake runs once per object, so the title is picked from the spin count at that
            // moment.
            SetTitle();
            
            _errorText.gameObject.SetActive(true);

            _beams.SetActive(false);
            _purchaseContainer.SetActive(false);
            _limitedOffer.SetActive(false);
            _spinWaitTime.gameObject.SetActive(false);
            _amount.gameObject.SetActive(false);

            _icon.SetActive(false);

            _analyticsPopupData = new AnalyticsPopupData(MessagePopup.PopupType.OutOfSpins, PopupTrigger.None, -1, string.Empty, AnalyticsManager.ExtraData.Empty);
        }

        protected override bool InternalShow(params object[] param)
        {
            IPirateKingsShop pirateKingsShop = JellyServiceLocator.PirateKingsShop;
            if(!pirateKingsShop.IsInitialized)
            {
                // The error text enabled in Awake stays visible, and the base Show closes with
                // Error.
                return false;
            }

            _errorText.gameObject.SetActive(false);
            _beams.SetActive(true);
            _purchaseContainer.SetActive(true);
            _limitedOffer.SetActive(true);
            _spinWaitTime.gameObject.SetActive(true);
            _amount.gameObject.SetActive(true);
            _icon.SetActive(true);

            // Calls UpdateNextSpinTime now and then every second; the string must match the method
            // name, and the base Close cancels it by the same name.
            InvokeRepeating("UpdateNextSpinTime", 0f, 1f);

            PremiumItem premiumItem = GetPremiumItem();
            if(premiumItem == null)
            {
                // This and the check below return false after the countdown has started; the
                // resulting base Close cancels it.
                string description = "Can't find out of spins funnel package";
                CrashlyticsCustomLogsManager.LogFail(CrashlyticsCustomExceptionType.Marketing, "PackageNotFound", description);
                return false;
            }

            // The package named in the login response must match a product the shop knows by
            // external id; otherwise it is logged and the show fails.
            bool isNonExitingPackageSpecifiedInLoginResponse = !pirateKingsShop.DoesShopProductExistByExternalId(premiumItem.ExternalId);
            if(isNonExitingPackageSpecifiedInLoginResponse)
            {
                int approvedNativePackagesAmount = pirateKingsShop.ApprovedNativePackagesAmount;
                string description = string.Format("LoginResponse specified non existent out-of-spins package: ID=[{0}], ExternalId=[{1}], Native Packages Amount=[{2}]",
                                                    premiumItem.ID, premiumItem.ExternalId, approvedNativePackagesAmount);
                CrashlyticsCustomLogsManager.LogFail(CrashlyticsCustomExceptionType.Marketing, "PackageNotFound", description);
                return false;
            }
            
            _analyticsPopupData.InAppItemId = premiumItem.ID;

            // If there are no spins we trigger outOfSpins, if we aren't enough spins we trigger outOfSpinsIncomplete
            int spinsAmount = JellyServiceLocator.CkmClient.LatestPlayerImage.Spins;
            // For example, 0 spins gives OutOfSpins, and 3 spins gives OutOfSpinsIncomplete.
            _analyticsPopupData.PopupTrigger = spinsAmount > 0 ? PopupTrigger.OutOfSpinsIncomplete : PopupTrigger.OutOfSpins; 
            
            IWheelBetsController wheelBetsController = JellyServiceLocator.WheelBetsController;
            _analyticsPopupData.BetMultiplierUsed = wheelBetsController.CurrentBetMultiplier;
            
            // Logged only after the package checks pass, so a failed show logs no opening.
            AnalyticsManager.LogPopupOpened(_analyticsPopupData);

            ShopProduct shopProduct = pirateKingsShop.GetShopProductByExternalId(premiumItem.ExternalId);
            _buttonText.text = string.Format(PRICE_BUTTON_FORMAT, pirateKingsShop.GetFormattedPriceByExternalId(shopProduct.ID), pirateKingsShop.GetCurrencyCodeByExternalId(shopProduct.ID));
            // N0 formatting, so an amount of 1500 shows as "+1,500".
            _amount.text = string.Format(AMOUNT_TEXT, premiumItem.Amount.ToString("N0"));

            return true;
        }
        
        // Display title according to the user's amount of spins
        private void SetTitle()
        {
            int spinsAmount = JellyServiceLocator.CkmClient.LatestPlayerImage.Spins;
            
             // Zero or negative spins shows the no-spins title; any positive count shows the
             // not-enough-spins title.
             if (spinsAmount <= 0)
             {
                 _NoSpinsTitle.gameObject.SetActive(true);
                 _NotEnoughSpinsTitle.gameObject.SetActive(false);
             }
             else
             {
                 _NoSpinsTitle.gameObject.SetActive(false);
                 _NotEnoughSpinsTitle.gameObject.SetActive(true);
             }
        }

        private PremiumItem GetPremiumItem()
        {
            /*
             The out-of-spins popup has two modes. When the funnel is turned off, the popup uses 'LoginResponse.OutOfSpinsPremiumPackage'.
             When the funnel is turned on, the popup may use one of the 'LoginResponse.OutOfSpinsFunnelData' packages.
             
             Explanation of how we decide which package we use:
             Decide whether we want the most basic package that fits the out-of-spins feature or one of the funnel package.

             get NotEnoughSpinsToPlayRound (true/false).

             if (funnel=on and the response of LoginResponse.OutOfSpinsFunnelData != null){
               if (NotEnoughSpinsToPlayRound){
                usen the funnelPackage.
               } else{
                   use the non funnel package.     
               }
            } else{
               use the non funnel package.
            }

            Regarding whether the number of spins left for the player is enough for a round -
            if the player tries to play a round that he doesn't have enough spins - we open the out-of-spins popup.
             */
            OutOfSpinsFunnelComponentDataResponse[] funnelsData = LoginResponseContainer.LoginResponse.OutOfSpinsFunnelData;
            bool isFunnelOn = LoginResponseContainer.LoginResponse.Variables.is_out_of_spins_funnel_enabled; 
            
            int currentSpinsCost = WheelBetsController.CurrentWheelBetMultiplier.SpinsCost;
            // The flag is true when spins are zero or below the current bet's spin cost. With a
            // cost of 5, 3 spins gives true and the funnel package; 10 spins gives false and the
            // default package.
            bool didPlayerHaveEnoughSpinsToPlayRound = JellyServiceLocator.CkmClient.LatestPlayerImage.Spins <= 0 ||
                                                       JellyServiceLocator.CkmClient.LatestPlayerImage.Spins < currentSpinsCost;
            //decide which package we use
            PremiumItem premiumItem = LoginResponseContainer.LoginResponse.OutOfSpinsPremiumPackage.Items[0];
            
            if (isFunnelOn && funnelsData != null)
            {
                if (didPlayerHaveEnoughSpinsToPlayRound)
                {
                    // For funnel popup
                    OutOfSpinsTriggerFunnelSignal outOfSpinsTriggerFunnelSignal = JellyServiceLocator.GetGameplaySignal<OutOfSpinsTriggerFunnelSignal>();
                    // FunnelIndex from the gameplay signal picks the funnel entry, so it must be
                    // within funnelsData; an id the shop cannot resolve can yield null, which
                    // InternalShow logs and rejects.
                    string premiumItemId = funnelsData[outOfSpinsTriggerFunnelSignal.FunnelIndex].PremiumItemID;
                    premiumItem = JellyServiceLocator.PirateKingsShop.GetPremiumItemByInternalId(premiumItemId);
                }
                //If there are enough spins , premiumItem = LoginResponseContainer.LoginResponse.OutOfSpinsPremiumPackage.Items[0] (inital defult value)
            }
            return premiumItem;
        }

        private void UpdateNextSpinTime()
        {
            System.TimeSpan remainingPromotionTime = JellySingletonHolder<GameManager, GameManager>.Instance.NextSpinTime;
            // Only the Minutes and Seconds components are checked, so a remaining time of 0:02
            // closes the popup with PopupCanceled.
            if(remainingPromotionTime.Minutes == 0 && remainingPromotionTime.Seconds < 3)
            {
                Close(AnalyticsManager.ExtraData.PopupCanceled);
            }

            // The text is still updated after the Close call above, using the minute and second
            // components.
            _spinWaitTime.text = string.Format(PirateKingStrings.SimpleTextPopup.OrWaitMinutesFormat, remainingPromotionTime.Minutes, remainingPromotionTime.Seconds);
        }

        protected void Update()
        {
            if(_beams.activeSelf)
            {
                _beams.transform.Rotate(0f, 0f, _beamRotationSpeed * Time.deltaTime);
            }
        }

        public override void CloseClicked()
        {
            JellyServiceLocator.GameplayEventBus.ReportPopupClosedClicked();

            // Records the action on the analytics data so the logged close carries PopupClosed.
            _analyticsPopupData.ActionTaken = AnalyticsManager.ExtraData.PopupClosed;
            Close(AnalyticsManager.ExtraData.PopupClosed, _analyticsPopupData);
        }

        private IWheelBetsController WheelBetsController
        {
            get { return JellyServiceLocator.WheelBetsController; }
        }
    }
}
