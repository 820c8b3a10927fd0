/*
 * Buys one shop product through the billing manager and reports the outcome through a promise
 * supplied by the caller. Execute checks that the request's internal id maps to a premium item and
 * its external id to a shop product. It then subscribes to purchase progress, shows the blocking
 * purchase UI and starts a transaction keyed by a fresh GUID. Billing progress events drive
 * everything after that: cancel, error and consume-success each resolve the shared promise with a
 * result type and log an analytics event. Resolving the promise releases the command, and Release
 * and Fail both unsubscribe and tear down the purchase UI.
 */
using System;
using JellyTools.Billing.BillingEventArgs;
using JellyTools.Billing.Interfaces;
using JellyTools.Billing.Misc;
using JellyTools;
using JellyTools.SaveManger;
using PirateKings.Assets.Scripts.Framework.DataTypes.MiniGames;
using PirateKings.Framework.DataTypes.MiniGames;
using PirateKings.Assets.Scripts.Framework.DataTypes.Billing;
using PirateKings.Assets.Scripts.Managers.Analytics;
using PirateKings.Assets.Scripts.Web_Service.ServerObjects.Responses;
using PirateKings.Framework.Services.Billing;
using RSG;
using strange.extensions.command.impl;

namespace PirateKings.Assets.Scripts.Framework.Commands.Billing
{
    public class BuyProductCommand : Command
    {
        [Inject]
        public IPirateKingsShop Shop { get; set; }
        
        [Inject]
        public IBillingManager BillingManager { get; set; }

        private readonly BuyProductRequest _sourceRequest;
        private readonly BuyProductCommandViewControl _viewControl;

        /// <summary>
        /// The caller owns this promise; this command only resolves it, once a cancel, error or
        /// consume-success event arrives.
        /// </summary>
        private readonly Promise<BuyProductResultType> _purchaseExcutedPromise;

        /// <summary>
        /// Set in StartTransaction and read by LogInAppEvent for the trigger, trigger data and item
        /// amount.
        /// </summary>
        private BuyProductRequest _buyProductRequest;
        /// <summary>
        /// A new GUID string per transaction, sent to the billing engine with the request; the
        /// progress log prints TransactionProduct.ExtraInfo under the transaction id label.
        /// </summary>
        private string _lastTransactionId;
        private string _lastInternalId;

        public BuyProductCommand(BuyProductRequest buyRequest, Promise<BuyProductResultType> purchaseExcutedPromise)
        {
            _sourceRequest = buyRequest;
            _purchaseExcutedPromise = purchaseExcutedPromise;
            _viewControl = new BuyProductCommandViewControl();
        }

        public override void Execute()
        {
            Retain();

            PremiumItem premiumItem = Shop.GetPremiumItemByInternalId(_sourceRequest.ProductInternalId);
            ShopProduct shopProduct = Shop.GetShopProductByExternalId(_sourceRequest.ProductExternalId);

            LogBeginningOfPurchase(premiumItem, shopProduct);
            
            // A missing item or product fails the command before any subscription or UI is set up.
            if (premiumItem == null || shopProduct == null)
            {
                Fail();
                return;
            }
            
            // Removing the handler before adding it leaves it attached once, even if it was
            // already subscribed.
            BillingManager.ProductProgressUpdatedEvent -= OnProductProgress;
            BillingManager.ProductProgressUpdatedEvent += OnProductProgress;
            
            _viewControl.HandlePurchaseStart();

            // Any resolved result, including Canceled and Failure, releases the command; only a
            // rejected promise fails it.
            PurchaseProduct(_sourceRequest)
                .Then(resultType => Release())
                .Catch(exception => Fail());
        }

        private IPromise<BuyProductResultType> PurchaseProduct(BuyProductRequest buyProductRequest)
        {
            StartTransaction(buyProductRequest);
            return _purchaseExcutedPromise;
        }

        private void StartTransaction(BuyProductRequest buyProductRequest)
        {
            _lastTransactionId = Guid.NewGuid().ToString();
            _lastInternalId = buyProductRequest.ProductInternalId;

            // Saving the mapping in both directions lets later code find the item from the
            // transaction id; InitPirateKingsShopCommand does this with
            // GetInternalIdByTransactionId.
            Shop.SaveInternalIdByTransactionId(_lastTransactionId, buyProductRequest.ProductInternalId);
            Shop.SaveTransactionIdByInternalId(buyProductRequest.ProductInternalId, _lastTransactionId);

            _buyProductRequest = buyProductRequest;

            PurchaseRequest request = new PurchaseRequest(
                buyProductRequest.ProductExternalId, _lastTransactionId);
            
            BillingManager.PurchaseProduct(request);
        }

        private void OnProductProgress(PurchaseProgressEventArgs purchaseProgressEventArgs)
        {
            Debugger.Log(string.Format(
                "<BILLING> Purchase Progress State: {0}, PackageID: {1}, TransactionID: {2} <BILLING>",
                purchaseProgressEventArgs.ProgressState, 
                purchaseProgressEventArgs.TransactionProduct.ProductId, 
                purchaseProgressEventArgs.TransactionProduct.ExtraInfo));
            
            // States not listed here are only logged and leave the promise pending.
            switch (purchaseProgressEventArgs.ProgressState)
            {
                case PurchaseProgressStateType.PurchaseStart:
                    LogInAppEvent(AnalyticsManager.ComplexEventType.InApp_Purchase_Popup_Opened, purchaseProgressEventArgs);
                    break;
                case PurchaseProgressStateType.PurchaseCanceled:
                    OnPurchaseCanceled(purchaseProgressEventArgs);
                    break;
                // The four error states share one path: the message is logged as an error and the
                // promise resolves with Failure rather than being rejected.
                case PurchaseProgressStateType.PurchaseError:
                case PurchaseProgressStateType.VerificationError:
                case PurchaseProgressStateType.VerificationFailed:
                case PurchaseProgressStateType.PurchaseConsumeError:
                    Debugger.Log(string.Format(
                        "<BILLING> Purchase Error, ErrorMessage: {0} <BILLING>", purchaseProgressEventArgs.ErrorMessage), Debugger.LogLevelType.Error);
                    OnPurchaseProgress(purchaseProgressEventArgs, BuyProductResultType.Failure, AnalyticsManager.ComplexEventType.InApp_Purchase_Fail);
                    break;
                case PurchaseProgressStateType.PurchaseConsumeSuccess:
                    OnPurchaseProgress(purchaseProgressEventArgs, BuyProductResultType.Success, AnalyticsManager.ComplexEventType.InApp_Purchase_Approved);
                    // Removes the save keys for this transaction and internal id in memory only
                    // (saveToDisk false); the error states above keep them.
                    JellySaveManager.DeleteKey("InternalID" + _lastTransactionId, saveToDisk: false);
                    JellySaveManager.DeleteKey(_lastInternalId, saveToDisk: false);
                    StartMiniGameAfterPurchase();
                    break;
            }
        }

        // an item that earns the three chests (its MgapType) opens them once it is paid
        private void StartMiniGameAfterPurchase()
        {
            // Looks the item up again by the request's internal id, which Execute has already
            // checked exists.
            if (Shop.GetPremiumItemByInternalId(_sourceRequest.ProductInternalId).MgapType == MgapType.MGAP_3chests)
            {
                JellyServiceLocator.MiniGameManager.StartMiniGame(new StartMGAP3ChestsRequest());
            }
        }

        private void OnPurchaseCanceled(PurchaseProgressEventArgs purchaseProgressEventArgs)
        {
            OnPurchaseProgress(purchaseProgressEventArgs, BuyProductResultType.Canceled, AnalyticsManager.ComplexEventType.InApp_Purchase_Canceled);
            JellySaveManager.DeleteKey("InternalID" + _lastTransactionId, saveToDisk: false);
            JellySaveManager.DeleteKey(_lastInternalId, saveToDisk: false);
        }

        private void CancelTransaction(CancelTransactionResponse response)
        {
            if (response == null)
            {
                return;
            }
            
            Debugger.Log(string.Format("<BILLING> Canceled Transaction, ResponseCode: {0} <BILLING>", response.ResponseCode));
        }
        
        private void OnPurchaseProgress(
            PurchaseProgressEventArgs purchaseProgressEventArgs,
            BuyProductResultType buyProductResultType,
            AnalyticsManager.ComplexEventType eventType)
        {
            // Resolving runs the Then in Execute, which releases the command and unsubscribes this
            // handler, before the analytics event below is logged.
            _purchaseExcutedPromise.Resolve(buyProductResultType);
            LogInAppEvent(eventType, purchaseProgressEventArgs);
        }

        public override void Release()
        {
            // Cleanup runs before the base call, so the progress handler and input lock are
            // dropped before the framework ends the command.
            CleanUpCommand();
            base.Release();
        }

        public override void Fail()
        {
            CleanUpCommand();
            base.Fail();
        }
        
        private void CleanUpCommand()
        {
            BillingManager.ProductProgressUpdatedEvent -= OnProductProgress;
            // HandlePurchaseEnd unlocks input and hides the UI only if the UI was shown.
            _viewControl.HandlePurchaseEnd();
        }

        private static void LogBeginningOfPurchase(PremiumItem premiumItem, ShopProduct shopProduct)
        {
            if (premiumItem != null && shopProduct != null)
            {
                Debugger.Log(string.Format("<BILLING> Buying item {0} of type {1} <BILLING>", premiumItem.ExternalId, shopProduct.ID));
            }
            else
            {
                Debugger.Log("<BILLING> Trying to buy item doesn't exist in shop <BILLING>", Debugger.LogLevelType.Error);
            } 
        }
        
        private void LogInAppEvent(AnalyticsManager.ComplexEventType complexEventType, PurchaseProgressEventArgs purchaseProgressEventArgs)
        {
            // Finds the item through the event's ProductId passed to the internal-id lookup, not
            // through the original request.
            PremiumItem premiumItem = Shop.GetPremiumItemByInternalId(purchaseProgressEventArgs.TransactionProduct.ProductId);
            // Trigger, trigger data and amount come from _buyProductRequest, so this relies on
            // StartTransaction having run.
            InAppEventData inAppEventData = new InAppEventData(complexEventType, premiumItem, _buyProductRequest.Trigger,
                _buyProductRequest.PurchaseTriggerData, purchaseProgressEventArgs.ErrorMessage, _buyProductRequest.InAppItemTypeAmount);
            
            AnalyticsManager.LogInAppEvent(inAppEventData);
        }
    }
}
