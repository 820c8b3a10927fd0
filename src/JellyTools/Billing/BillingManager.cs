/*
 * Sits between game code and an injected billing engine, passing the engine's product-list and
 * purchase-progress events on to its own subscribers. Initialize subscribes to the engine, starts
 * the engine's initialization, and starts a timeout coroutine that reports failure through
 * OnInitComplete only if the engine has not reported by then. A purchase is checked against
 * IsBillingInitialized and against the AvailableProducts kept from the last product-list update.
 * It may then go through a pre-purchase handler before the engine is asked to buy. When the engine
 * reports PurchaseSuccessful, the transaction is verified, and the result decides whether the
 * engine consumes it as a success, as a failure, or not at all.
 */
using JellyTools.Billing.BillingEventArgs;
using JellyTools.Billing.Engines.Interfaces;
using JellyTools.Billing.Interfaces;
using JellyTools.Billing.Misc;
using JellyTools.Billing.PrePurchase.Interfaces;
using JellyTools.Billing.ProductObject;
using JellyTools.Billing.Verification;
using JellyTools.Extensions;
using JellyTools.Utils;
using PirateKings.Assets.Scripts.Framework.Services.Billing.PurchaseVerifier;
using System;
using System.Collections;
using System.Collections.Generic;

namespace JellyTools.Billing
{
    public class BillingManager : IBillingManager
    {
        #region Public events

        public event Action<ProductListUpdatedEventArgs> ProductListUpdatedEvent; //Each update of the avaialble products in the store will trigger this event
        public event Action<PurchaseProgressEventArgs> ProductProgressUpdatedEvent; //Each product status update, ie: when purchasing, consuming, and fail / success

        #endregion Public events

        #region Public Properties

        /// <summary>
        /// Set only in OnInitComplete, either from the engine's result or to false on timeout.
        /// UpdateProductList and PurchaseProduct refuse to work while it is false.
        /// </summary>
        public bool IsBillingInitialized { get; protected set; }
        /// <summary>
        /// Replaced as a whole on every product-list update, including the failure update from
        /// UpdateProductList, which sets it to null. Purchase validation then reports that no
        /// products are available.
        /// </summary>
        public List<StoreProductDetails> AvailableProducts { get; private set; }

        #endregion Public Properties

        /// <summary>
        /// Maps a progress state to a handler that runs after the event has been forwarded to
        /// subscribers. The constructor maps only PurchaseSuccessful, so every other state is just
        /// relayed.
        /// </summary>
        private readonly IDictionary<PurchaseProgressStateType, Action<PurchaseProgressEventArgs>> _purchaseProgressActionsByState;

        #region Constants

        private const string InitTimeoutMsgFormat = "Initialization timeout after {0} Seconds";

        //Product request error messages
        private const string BillingInitializationErrorMsg = "Billing was not initialized successfully";

        private const string ValidVerifierErrorMsg = "Please pass a valid verifier";
        private const string NoAvailableProductsErrorMsg = "There is no available products to purchase or UpdateProductList was not called";
        private const string ProductNotAvailableErrorMsg = "The requested product is not available";

        //Misc.
        private const float DefaultInitTimeoutSecs = 5.0f;

        #endregion Constants

        /// <summary>
        /// Result of ValidatePurchaseRequest. Error is empty when IsValid is true.
        /// </summary>
        private class PurchaseValidation
        {
            public PurchaseValidation(bool isValid, string error)
            {
                IsValid = isValid;
                Error = error;
            }

            public bool IsValid { get; private set; }
            public string Error { get; private set; }
        }

        /// <summary>
        /// Null until Initialize assigns it, so Uninitialize, UpdateProductList,
        /// RestorePurchasedProducts and the consume calls need Initialize to have run first.
        /// </summary>
        protected IBillingEngine BillingEngine;
        protected IPrePurchaseHandler PrePurchaseHandler;
        /// <summary>
        /// Set by each UpdateProductList call, before the initialization check, and replaced with
        /// an empty list when null is passed.
        /// </summary>
        private List<string> _nonconsumableProductIds;
        /// <summary>
        /// Held only until the first OnInitComplete, which clears it so the caller is not notified
        /// through it again.
        /// </summary>
        private Action<InitializationCompleteEventArgs> _initCompleteCallback;
        /// <summary>
        /// Never reset once true. It ends the timeout coroutine's wait and stops the timeout from
        /// reporting a failure of its own.
        /// </summary>
        private bool _isInitComplete;

        #region Constructor

        public BillingManager()
        {
            // PurchaseSuccessful is the only state that triggers further work here: it starts
            // verification.
            _purchaseProgressActionsByState = new Dictionary<PurchaseProgressStateType, Action<PurchaseProgressEventArgs>>
            {
                { PurchaseProgressStateType.PurchaseSuccessful, OnPurchaseSuccessful }
            };
        }

        #endregion Constructor

        #region Verification

        /// <summary>
        /// Reached through _purchaseProgressActionsByState after subscribers have already seen
        /// PurchaseSuccessful. A new verifier is created for each purchase, and its callback may
        /// run inside this call or later.
        /// </summary>
        protected void OnPurchaseSuccessful(PurchaseProgressEventArgs eventArgs)
        {
            Debugger.Log("<BILLING> " + "Purchase successful, verifying: " + eventArgs + " <BILLING>");

            var verifier = PirateKingsPurchaseVerifierFactory.CreatePirateKingsVerifier();
            verifier.Verify(eventArgs.TransactionProduct, HandleVerificationResult);
        }

        private void HandleVerificationResult(VerificationResult verificationResult)
        {
            Debugger.Log("<BILLING> " + "Handling verification result: " + verificationResult + " <BILLING>");

            // Republishes the verifier's state, such as VerificationSuccess, VerificationFailed or
            // VerificationError, with its error text, so subscribers see the outcome before any
            // consume happens.
            var progressEventArgs = new PurchaseProgressEventArgs(verificationResult.VerificationState, verificationResult.VerifiedProduct, verificationResult.Error);
            FireProductProgressUpdatedEvent(progressEventArgs);

            switch (verificationResult.VerificationState)
            {
                case PurchaseProgressStateType.VerificationError:
                    //Higher level can decide what to do with the error (try verification again?), so leave unconsumed
                    break;

                case PurchaseProgressStateType.VerificationFailed:
                    //This means the verifier returned a failed result, so dump the bad transaction
                    ConsumeProductOnFailure(verificationResult.VerifiedProduct);
                    break;

                // Covers VerificationSuccess and any other state the verifier might return. Every
                // such state leads to a success consume.
                default:
                    // Purchase is verified, consume product
                    ConsumeProductOnSuccess(verificationResult.VerifiedProduct);
                    break;
            }
        }

        private void ConsumeProductOnSuccess(TransactionProduct transactionProduct)
        {
            Debugger.Log("<BILLING> " + "Consuming product: " + transactionProduct + ", TransactionID: " +
                transactionProduct.ExtraInfo + " <BILLING>");
            BillingEngine.ConsumeProductOnSuccess(transactionProduct);
        }

        private void ConsumeProductOnFailure(TransactionProduct transactionProduct)
        {
            BillingEngine.ConsumeProductOnFailure(transactionProduct);
        }

        #endregion Verification

        #region Implementation of IBillingManager

        /// <summary>
        /// Clears every subscriber of this manager's two events. The handlers this manager attached
        /// to the engine's events are left attached.
        /// </summary>
        public void Uninitialize()
        {
            ProductListUpdatedEvent = null;
            ProductProgressUpdatedEvent = null;
            BillingEngine.Uninitialize();
        }

        /// <summary>
        /// Every call subscribes to the engine again and starts another timeout coroutine.
        /// initTimeoutSecs defaults to 5 seconds.
        /// </summary>
        public void Initialize(Action<InitializationCompleteEventArgs> initCompleteCallback,
            IBillingEngine billingEngine, IPrePurchaseHandler purchaseHandler = null,
            float initTimeoutSecs = DefaultInitTimeoutSecs)
        {
            Debugger.Log("<BILLING> Initializing billing manager <BILLING>");

            _initCompleteCallback = initCompleteCallback;
            BillingEngine = billingEngine;
            // Subscribing before BillingEngine.Initialize means events the engine raises during or
            // right after its initialization are not missed.
            RegisterForEngineEvents();

            PrePurchaseHandler = purchaseHandler;
            // Only the engine's success flag is passed on. The error message that reaches the
            // caller stays empty on this path.
            BillingEngine.Initialize(args => OnInitComplete(args.IsInitializedSuccessfully));

            // Runs on a shared helper game object, because this class is not a MonoBehaviour and
            // cannot start coroutines itself.
            JBMonoHelper.HelperGameObject.StartCoroutine(StartInitializationTimeout(initTimeoutSecs));
        }

        /// <summary>
        /// Can be called by the engine, by the timeout, or by both. Each call overwrites
        /// IsBillingInitialized, but only the first still has the caller's callback.
        /// </summary>
        private void OnInitComplete(bool isSuccessful, string errorMsg = "")
        {
            IsBillingInitialized = isSuccessful;

            _isInitComplete = true;
            Debugger.Log(string.Format("<BILLING> Billing manager initialization complete: is successful: {0} \n{1} <BILLING>", isSuccessful, errorMsg));

            var args = new InitializationCompleteEventArgs(isSuccessful, errorMsg);
            _initCompleteCallback.SafeInvoke(args);
            _initCompleteCallback = null;
        }

        private IEnumerator StartInitializationTimeout(float timeoutSecs)
        {
            // Unscaled time is used, so a changed time scale does not stretch the wait. For
            // example, at unscaledTime 12.0 with 5 seconds, the loop runs until 17.0 or until
            // initialization completes.
            var timeout = UnityEngine.Time.unscaledTime + timeoutSecs;
            while (UnityEngine.Time.unscaledTime < timeout && !_isInitComplete)
            {
                // Waits one frame between checks.
                yield return null;
            }

            // Attempting initialization complete if hasn't done yet.
            if (!_isInitComplete)
            {
                var initErrorMsg = string.Format(InitTimeoutMsgFormat, timeoutSecs);
                OnInitComplete(isSuccessful: false, errorMsg: initErrorMsg);
            }
        }

        protected void RegisterForEngineEvents()
        {
            BillingEngine.ProductListUpdatedEvent += BillingEngineOnProductListUpdatedEvent;
            BillingEngine.PurchaseProgressEvent += BillingEngineOnPurchaseProgressEvent;
        }

        private void BillingEngineOnProductListUpdatedEvent(ProductListUpdatedEventArgs productListUpdatedEventArgs)
        {
            HandleProductListUpdatedEvent(productListUpdatedEventArgs);
        }

        /// <summary>
        /// Forwards first, then runs any mapped action. For PurchaseSuccessful, subscribers
        /// therefore see the success before the verification events that follow it.
        /// </summary>
        private void BillingEngineOnPurchaseProgressEvent(PurchaseProgressEventArgs eventArgs)
        {
            FireProductProgressUpdatedEvent(eventArgs);
            if (_purchaseProgressActionsByState.ContainsKey(eventArgs.ProgressState))
            {
                var eventAction = _purchaseProgressActionsByState[eventArgs.ProgressState];
                eventAction.SafeInvoke(eventArgs);
            }
        }

        /// <summary>
        /// Without initialization, no engine request is made. Instead a failed list update is
        /// published at once.
        /// </summary>
        public void UpdateProductList(List<string> productIds, List<string> nonconsumableProductIds)
        {
            //If there are no nonconsumable products, pass an empty list
            _nonconsumableProductIds = nonconsumableProductIds ?? new List<string>();

            if (!IsBillingInitialized)
            {
                // Goes through HandleProductListUpdatedEvent, so AvailableProducts becomes null
                // and subscribers receive the error message.
                HandleProductListUpdatedEvent(new ProductListUpdatedEventArgs(false, null, null, BillingInitializationErrorMsg));
                return;
            }

            Debugger.Log("<BILLING> Updating product list... <BILLING>");
            BillingEngine.UpdateProductsList(productIds);

        }

        /// <summary>
        /// A valid request continues asynchronously through the pre-purchase and engine path. An
        /// invalid one is logged, traced, and answered with a single PurchaseError event, without
        /// any PurchaseStart.
        /// </summary>
        public void PurchaseProduct(PurchaseRequest purchaseRequest)
        {
            var validation = ValidatePurchaseRequest(purchaseRequest.ProductId);
            
            if (validation.IsValid)
            {
                PrePurchaseProduct(purchaseRequest);
            }
            else
            {
                var errorMsg = string.Format("<BILLING> Failed purchase request: product {0}, error: {1} <BILLING>", purchaseRequest.ProductId, validation.Error);
                Debugger.Log(errorMsg, Debugger.LogLevelType.Error);
                
                JellyServiceLocator.TraceLogManager.WriteEntry(data: errorMsg);

                // Empty strings stand in for the transaction, signature and receipt fields,
                // because no store transaction exists.
                var transaction = new TransactionProduct(purchaseRequest.ProductId, string.Empty, string.Empty, string.Empty, purchaseRequest.ExtraData);
                
				FireProductProgressUpdatedEvent(new PurchaseProgressEventArgs(PurchaseProgressStateType.PurchaseError, transaction, validation.Error));
            }
        }

        /// <summary>
        /// Checks run in order and the first failure wins. For example, if billing is not
        /// initialized and the list is empty, the error is BillingInitializationErrorMsg.
        /// </summary>
        private PurchaseValidation ValidatePurchaseRequest(string productId)
        {
            var isPurchaseValid = true;
            var error = string.Empty;

            if (!IsBillingInitialized)
            {
                isPurchaseValid = false;
                error = BillingInitializationErrorMsg;
            }
            else if (AvailableProducts.IsNullOrEmpty())
            {
                isPurchaseValid = false;
                error = NoAvailableProductsErrorMsg;
            }
            else if (!IsInAvailableProducts(productId))
            {
                isPurchaseValid = false;
                error = ProductNotAvailableErrorMsg;
            }
            
            var validation = new PurchaseValidation(isPurchaseValid, error);
            return validation;
        }

        private bool IsInAvailableProducts(string productId)
        {
            foreach (var storeProduct in AvailableProducts)
            {
                // Matching ignores case using invariant culture, so a request for "Gold_Pack"
                // finds a store product "gold_pack".
                if (storeProduct.ProductId.Equals(productId, StringComparison.InvariantCultureIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// With no handler, the purchase goes straight to the engine with the shared empty
        /// pre-purchase data.
        /// </summary>
        private void PrePurchaseProduct(PurchaseRequest purchaseRequest)
        {
            if (PrePurchaseHandler == null)
            {
                InternalPurchaseProduct(purchaseRequest, PrePurchase.Data.EmptyPrePurchaseData.EmptyData);
            }
            else
            {
                Debugger.Log("<BILLING> " + "Starting pre purchasing product " + purchaseRequest.ProductId + " <BILLING>");
                // The purchase continues only when the handler invokes this callback, using the
                // pre-purchase data the handler supplies.
                PrePurchaseHandler.StartPrePurchaseFlow(
                    arguments => InternalPurchaseProduct(purchaseRequest, arguments.PrePurchaseData));
            }
        }

        private void InternalPurchaseProduct(PurchaseRequest purchaseRequest, PrePurchase.Data.AbstructPrePurchaseData prePurchaseData)
        {
            Debugger.Log("<BILLING> " + "Purchasing product " + purchaseRequest.ProductId + " <BILLING>");
            var transaction = new TransactionProduct(purchaseRequest.ProductId, null, null, null, purchaseRequest.ExtraData);
            // PurchaseStart is raised before the engine call, so subscribers see it before any
            // progress the engine reports, even when the engine reports inside PurchaseProduct.
            ProductProgressUpdatedEvent.SafeInvoke(new PurchaseProgressEventArgs(PurchaseProgressStateType.PurchaseStart, transaction, string.Empty));

            BillingEngine.PurchaseProduct(purchaseRequest, prePurchaseData);
        }

        public void RestorePurchasedProducts()
        {
            BillingEngine.RestorePurchasedProducts();
        }

        #endregion Implementation of IBillingManager

        private void VerificationCallback(List<VerificationResult> verificationResults)
        {
            if (!verificationResults.IsNullOrEmpty())
            {
                foreach (VerificationResult result in verificationResults)
                {
                    HandleVerificationResult(result);
                }
            }
        }

        #region Event Method Wrappers

        /// <summary>
        /// Stores the list before raising the event, so subscribers reading AvailableProducts see
        /// the new list.
        /// </summary>
        protected void HandleProductListUpdatedEvent(ProductListUpdatedEventArgs eventArgs)
        {
            AvailableProducts = eventArgs.StoreProductDetailList;
            ProductListUpdatedEvent.SafeInvoke(eventArgs);
        }

        protected void FireProductProgressUpdatedEvent(PurchaseProgressEventArgs eventArgs)
        {
            ProductProgressUpdatedEvent.SafeInvoke(eventArgs);
        }

        #endregion Event Method Wrappers
    }
}
