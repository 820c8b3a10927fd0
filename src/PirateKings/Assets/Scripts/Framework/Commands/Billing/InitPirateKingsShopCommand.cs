/*
 * Loads the game's products into the shop and the billing product list. It then logs analytics for
 * purchases the store still reports as owned when the list arrives. If billing is initialized and
 * a login response exists, setup runs at once; otherwise it waits for the login event, runs setup
 * then, and listens for the product list update. When that update reports owned products, each
 * later failed or consume-success progress event counts one down and logs an InApp event with a
 * Login trigger. The command stays retained until that count reaches zero or the list has no owned
 * products.
 */
using System.Collections.Generic;
using JellyTools;
using JellyTools.Billing.BillingEventArgs;
using JellyTools.Billing.Interfaces;
using JellyTools.Billing.Misc;
using JellyTools.Extensions;
using PirateKings.Assets.Scripts.Managers.Analytics;
using PirateKings.Framework.Services.Billing;
using PirateKings.InAppPurchase;
using strange.extensions.command.impl;

namespace PirateKings.Assets.Scripts.Framework.Commands.Billing
{
    public class InitPirateKingsShopCommand : Command
    {
        [Inject]
        public IPirateKingsShop Shop { get; set; }
        
        [Inject]
        public IBillingManager BillingManager { get; set; }

        private int _userOwnedProducts;

        public InitPirateKingsShopCommand()
        {
            
        }

        public override void Execute()
        {
            Retain();
            
            if (BillingManager.IsBillingInitialized && LoginResponseContainer.LoginResponse != null)
            {
                InitializePirateKingsProductsInShop();
                InitializeBillingProducts();
            }
            else
            {
                JellyServiceLocator.GameplayEventBus.OnLoggedIn -= OnBillingInitialized;
                JellyServiceLocator.GameplayEventBus.OnLoggedIn += OnBillingInitialized;
            }
        }

        /// <summary>
        /// Release and Fail both drop all three subscriptions after the base call, so no handler
        /// stays attached once the command ends.
        /// </summary>
        public override void Release()
        {
            base.Release();
            UnsubscribeFromEvents();
        }

        public override void Fail()
        {
            base.Fail();
            UnsubscribeFromEvents();
        }

        private void UnsubscribeFromEvents()
        {
            BillingManager.ProductProgressUpdatedEvent -= OnProductProgress;
            BillingManager.ProductListUpdatedEvent -= OnProductListUpdatedEvent;
            JellyServiceLocator.GameplayEventBus.OnLoggedIn -= OnBillingInitialized;
        }

        /// <summary>
        /// Handles the OnLoggedIn event; the product list subscription is added only on this path,
        /// after UpdateProductList has been requested.
        /// </summary>
        private void OnBillingInitialized(LoginResponse loginResponse)
        {
            InitializePirateKingsProductsInShop();
            InitializeBillingProducts();
                
            BillingManager.ProductListUpdatedEvent -= OnProductListUpdatedEvent;
            BillingManager.ProductListUpdatedEvent += OnProductListUpdatedEvent;
        }

        private void InitializePirateKingsProductsInShop()
        {
            Shop.Initialize();
        }
        
        private void InitializeBillingProducts()
        {
            List<string> productsIds = new List<string>(Shop.ProductIds);
            BillingManager.UpdateProductList(productsIds, new List<string>());
        }
        
        private void OnProductListUpdatedEvent(ProductListUpdatedEventArgs args)
        {
            // A null update ends the command with Release, not Fail.
            if (args == null)
            {
                Debugger.Log("InitPirateKingsShopCommand received null ProductListUpdatedEventArgs from billing engine", Debugger.LogLevelType.Error);
                Release();
                return;
            }

            // A null or empty owned list counts as 0. For example, 2 owned products set the count
            // to 2, and two finished transactions bring it to 0.
            _userOwnedProducts = args.UserOwnedProducts.IsNullOrEmpty() ? 0 : args.UserOwnedProducts.Count;
            
            if (_userOwnedProducts <= 0)
            {
                Release();
            }
            else
            {
                BillingManager.ProductProgressUpdatedEvent -= OnProductProgress;
                BillingManager.ProductProgressUpdatedEvent += OnProductProgress;
            }
        }
        
        /// <summary>
        /// Only these five states change the count; cancel and every other state are ignored.
        /// </summary>
        private void OnProductProgress(PurchaseProgressEventArgs args)
        {
            switch (args.ProgressState)
            {
                case PurchaseProgressStateType.PurchaseError:
                case PurchaseProgressStateType.VerificationError:
                case PurchaseProgressStateType.VerificationFailed:
                case PurchaseProgressStateType.PurchaseConsumeError:
                    OnPurchaseProgressComplete(AnalyticsManager.ComplexEventType.InApp_Purchase_Fail, args);
                    break;
                case PurchaseProgressStateType.PurchaseConsumeSuccess:
                    OnPurchaseProgressComplete(AnalyticsManager.ComplexEventType.InApp_Purchase_Approved, args);
                    break;
            }
        }

        private void OnPurchaseProgressComplete(AnalyticsManager.ComplexEventType complexEventType,
            PurchaseProgressEventArgs args)
        {
            // The count drops before the item lookup, so a transaction whose item is not found
            // still counts.
            _userOwnedProducts--;
            // ExtraInfo is read as the transaction id and mapped back through the shop's
            // transaction-to-internal-id entry, which BuyProductCommand writes with
            // SaveInternalIdByTransactionId.
            string transactionId = args.TransactionProduct.ExtraInfo;
            string internalId = Shop.GetInternalIdByTransactionId(transactionId);
            PremiumItem premiumItem = Shop.GetPremiumItemByInternalId(internalId);
            
            if (premiumItem == null)
            {
                return;
            }
            
            // No purchase request exists here, so trigger data and amount are empty strings and
            // the trigger is Login.
            InAppEventData inAppEventData = new InAppEventData(complexEventType, premiumItem, PurchaseTriggerType.Login,
                string.Empty, args.ErrorMessage, string.Empty);
            AnalyticsManager.LogInAppEvent(inAppEventData);

            if (_userOwnedProducts <= 0)
            {
                Release();
            }
        }
    }
}
