/*
 * Verifies store purchases against the game server and reports each outcome through a callback as
 * a VerificationResult. Both entry points first wait for the shop's Initialize promise, then run
 * InternalVerify. That step fills in a missing transaction id from saved data, finds the premium
 * item and sends a ValidateStorePurcahseRequest through the server client. The response handler
 * resolves the per-purchase promise with success, VerificationFailed or VerificationError. The
 * failure helpers resolve rather than reject, so the Catch handlers are reached through exceptions
 * in the chain, not through those outcomes. After a success, the upsale id is stored on the shop
 * and the price tier is sent to user tracking.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JellyTools;
using JellyTools.Billing.Misc;
using JellyTools.Billing.ProductObject;
using JellyTools.Billing.Verification;
using JellyTools.Billing.Verification.Interfaces;
using JellyTools.Extensions;
using PirateKings.Assets.Scripts.Debug.CrashlyticsCustomLogs;
using PirateKings.Assets.Scripts.Framework.DataTypes.Store;
using PirateKings.Assets.Scripts.Web_Service.ServerObjects.Types;
using RSG;
using UserTracking;

namespace PirateKings.Assets.Scripts.Framework.Services.Billing.PurchaseVerifier
{
	public class BasePurchaseVerifier : IVerifier
	{
		/// <summary>
		/// The callback receives the result of the server round trip, or a VerificationError built
		/// by OnVerifyException if the chain throws.
		/// </summary>
		public void Verify(TransactionProduct transactionProduct, Action<VerificationResult> verificationCallback)
		{
			JellyServiceLocator.PirateKingsShop.Initialize().Then(() => { InternalVerify(transactionProduct)
				.Then(OnVerucation)
				.Catch(exception => OnVerifyException(transactionProduct, verificationCallback, exception)); });

			// A local function so it can capture verificationCallback; it logs the state and
			// forwards the result unchanged.
			void OnVerucation(VerificationResult result)
			{
				Debugger.Log($"<BILLING> Purchase verification complete, State: {result.VerificationState} <BILLING>");
				verificationCallback.SafeInvoke(result);
			}
		}

		/// <summary>
		/// Runs every verification in parallel and waits for all of them; the results come back in
		/// the same order as the input list.
		/// </summary>
		public void VerifyMultiple(List<TransactionProduct> transactionProduct, Action<List<VerificationResult>> verificationCallback)
		{
			JellyServiceLocator.PirateKingsShop.Initialize().Then(() =>
			{
				Debugger.Log($"<BILLING>Started Multiple verification for {transactionProduct.Count} products <BILLING>");

				// Promise.All resolves only after every per-purchase promise resolves, so one
				// server request that never answers holds back the callback for the whole batch.
				Promise<VerificationResult>.All(transactionProduct.Select(InternalVerify)
					.ToArray()).Then(OnVerification)
					.Catch(exception => OnVerifyMulipleException(transactionProduct, verificationCallback, exception));

				void OnVerification(IEnumerable<VerificationResult> results)
				{
					verificationCallback.SafeInvoke(results.ToList());
				}
			});
		}

		/// <summary>
		/// The callback is invoked with a VerificationError keyed by the transaction id before any
		/// of the logging calls run.
		/// </summary>
		private static void OnVerifyException(TransactionProduct transactionProduct, Action<VerificationResult> verificationCallback,
			Exception exception)
		{
			string errorMessage = $"<BILLING> Promise Exception, TransactionId: {transactionProduct.ExtraInfo} <BILLING>";
			verificationCallback.SafeInvoke(new VerificationResult(transactionProduct, PurchaseProgressStateType.VerificationError, errorMessage));
			JellyServiceLocator.TraceLogManager.WriteEntry(errorMessage, "Main");
			Debugger.Log(exception.Message, Debugger.LogLevelType.Error);

			CrashlyticsCustomLogsManager.LogBillingError("VerifyException", errorMessage);
		}

		/// <summary>
		/// One exception fails the entire batch: every product, including any the server had
		/// already validated, gets its own VerificationError result carrying its transaction id.
		/// </summary>
		private static void OnVerifyMulipleException(List<TransactionProduct> transactionProduct,
			Action<List<VerificationResult>> verificationCallback, Exception exception)
		{
			string errorMessage = $"<BILLING> Multiple verification error, exception message: {exception.Message} <BILLING>";
			JellyServiceLocator.TraceLogManager.WriteEntry(errorMessage, "Main");
			Debugger.Log(errorMessage, Debugger.LogLevelType.Error);

			CrashlyticsCustomLogsManager.LogBillingError("VerifyMulipleException", errorMessage);

			var listOfErrors = new List<VerificationResult>();

			foreach (var product in transactionProduct)
			{
				var error = $"<BILLING> Promise Exception, TransactionId: {product.ExtraInfo} <BILLING>";
				listOfErrors.Add(new VerificationResult(product, PurchaseProgressStateType.VerificationError, error));
			}

			verificationCallback.SafeInvoke(listOfErrors);
		}

		/// <summary>
		/// ExtraInfo holds the transaction id. When it is empty, it is recovered from the id saved
		/// under the product id. If that also comes back empty, the problem is only logged and
		/// validation is still attempted with ExtraInfo left empty.
		/// </summary>
		private IPromise<VerificationResult> InternalVerify(TransactionProduct transactionProduct)
		{
			var purchaseVerificationPromise = new Promise<VerificationResult>();

			if (string.IsNullOrEmpty(transactionProduct.ExtraInfo))
			{
				transactionProduct.ExtraInfo = JellyServiceLocator.PirateKingsShop.GetTransactionIdByInternalId(transactionProduct.ProductId);

				if (string.IsNullOrEmpty(transactionProduct.ExtraInfo))
				{
					HandleNoInfraTransactionId(transactionProduct);
				}
			}

			// The returned promise is settled later by the server response handler, or at once by
			// OnPremiumItemNotFound; nothing here rejects it.
			AskServerForValidation(transactionProduct, purchaseVerificationPromise);
			return purchaseVerificationPromise;			
		}

		private void AskServerForValidation(TransactionProduct transactionProduct, Promise<VerificationResult> wasVerifiedPromise)
		{
			// Captures the transaction and the promise so the server's asynchronous reply settles
			// the right purchase.
			Action<InAppPurchaseResponse> responseHandler = response =>
			{
				OnServerPurchaseValidationResponse(transactionProduct, response, wasVerifiedPromise);
			};

			string internalId;
			PremiumItem premiumItem;
			// With a product id, the item is looked up directly. Without one, the saved
			// transaction-to-internal-id mapping is used; for example, transaction T1 is read
			// under the shop's prefix followed by T1.
			if (transactionProduct.ProductId != null)
			{
				internalId = transactionProduct.ProductId;
				premiumItem = JellyServiceLocator.PirateKingsShop.GetPremiumItemByInternalId(internalId);
			}
			else
			{
				internalId = JellyServiceLocator.PirateKingsShop.GetInternalIdByTransactionId(transactionProduct.ExtraInfo);	
				premiumItem = JellyServiceLocator.PirateKingsShop.GetPremiumItemByInternalId(internalId);
			}

			// An unknown item ends the attempt with VerificationError, and no server request is
			// sent.
			if (premiumItem == null)
			{
				OnPremiumItemNotFound(wasVerifiedPromise, transactionProduct);
				return;
			}
			
			var saleType = premiumItem.SaleType;
			// ProductId goes in as the request's external id and the found item's ID as its
			// internal id; when ProductId was null, the request carries null there.
			var request = new ValidateStorePurcahseRequest(transactionProduct.ProductId, premiumItem.ID, transactionProduct.ReceiptData,
				transactionProduct.ReceiptSignature, saleType, transactionProduct.ExtraInfo, responseHandler);
			JellyServiceLocator.CkmClient.ValidateStorePurchase(request);
		}

		private void OnServerPurchaseValidationResponse(TransactionProduct transactionProduct, InAppPurchaseResponse response,
			Promise<VerificationResult> purchaseVerificationPromise)
		{
			// On any rejected response the helper has already resolved the promise with a failure,
			// so returning here leaves nothing pending.
			bool isResponseValid = IsResponseValid(response, purchaseVerificationPromise, transactionProduct);

			if (isResponseValid == false)
			{
				return;
			}

			// The upsale id is stored under the server-reported premium item id before the promise
			// resolves, so code continuing from the success result can already read it.
			JellyServiceLocator.PirateKingsShop.UpdateUpsaleByInternalId(response.PremiumItemId, response.UpsaleId);
			purchaseVerificationPromise.Resolve(new VerificationResult(transactionProduct, PurchaseProgressStateType.VerificationSuccess, string.Empty));
			// Reporting runs after resolve and looks the item up again through the saved
			// transaction mapping, not through ProductId.
			ReportInAppPurchase(transactionProduct.ExtraInfo);

		}

		/// <summary>
		/// Checks in three tiers. A null response is an error. A valid response is accepted for OK
		/// or ReceiptAlreadyUsed and failed for the three rejection codes. Any other response,
		/// including a valid one with an unlisted code, is classed as a connection failure
		/// (VerificationError) or an invalid response (VerificationFailed). Every false return has
		/// already resolved the promise.
		/// </summary>
		private bool IsResponseValid(InAppPurchaseResponse response, Promise<VerificationResult> purchaseVerificationPromise, TransactionProduct transactionProduct)
		{
			if (response == null)
			{
				OnResponseNull(purchaseVerificationPromise, transactionProduct);
				return false;
			}
			
			if (response.IsValid)
			{
				switch (response.ResponseCode)
				{
					case TransactionResponseCodeType.OK:
					// A receipt the server has already seen still counts as success, so verifying
					// the same receipt twice reports success both times.
					case TransactionResponseCodeType.ReceiptAlreadyUsed:
						return true;
					case TransactionResponseCodeType.Error:
					case TransactionResponseCodeType.TransactionIsNotValid:
					case TransactionResponseCodeType.UnknownTransaction:
						OnResponseCodeNotValid(response, purchaseVerificationPromise, transactionProduct);
						return false;
				}
			}
			
			if (response.IsConnectionFailure)
			{
				OnTimeOut(purchaseVerificationPromise, transactionProduct);
			}
			else
			{
				OnResponseNotValid(response, purchaseVerificationPromise, transactionProduct);
			}

			return false;
		}

		/// <summary>
		/// Connection failures become VerificationError, not VerificationFailed, which keeps them
		/// apart from server rejections in the result state.
		/// </summary>
		private static void OnTimeOut(Promise<VerificationResult> purchaseVerificationPromise, TransactionProduct transactionProduct)
		{
			var errorMessage = $"<BILLING> The server verification Timed out for {transactionProduct.ProductId}, transaction {transactionProduct.ExtraInfo} <BILLING>";
			CrashlyticsCustomLogsManager.LogBillingVerificationErrorTimeOut(PurchaseProgressStateType.VerificationError.ToString(), errorMessage);
			OnVerificationProblem(transactionProduct, PurchaseProgressStateType.VerificationError, errorMessage, purchaseVerificationPromise);
		}

		/// <summary>
		/// Handles the server's rejection codes, and the code value is included in the message.
		/// </summary>
		private static void OnResponseCodeNotValid(InAppPurchaseResponse response, Promise<VerificationResult> purchaseVerificationPromise, TransactionProduct transactionProduct)
		{
			string errorMessage = $"<BILLING> Purchase validation Not Valid, TransactionId: {transactionProduct.ExtraInfo}, TransactionCode: {response.ResponseCode} <BILLING>";
			CrashlyticsCustomLogsManager.LogBillingVerificationFailedResponseCodeNotValid(PurchaseProgressStateType.VerificationFailed.ToString(), errorMessage);
			OnVerificationProblem(transactionProduct, PurchaseProgressStateType.VerificationFailed, errorMessage, purchaseVerificationPromise);
		}

		private static void OnResponseNotValid(InAppPurchaseResponse response, Promise<VerificationResult> purchaseVerificationPromise,
			TransactionProduct transactionProduct)
		{
			string errorMessage =
				$"<BILLING> Purchase validation Not Valid, TransactionId: {transactionProduct.ExtraInfo}, ErrorCode: {response.ErrorCode} <BILLING>";
			CrashlyticsCustomLogsManager.LogBillingVerificationFailedResponseNotValid(PurchaseProgressStateType.VerificationFailed.ToString(), errorMessage);
			OnVerificationProblem(transactionProduct, PurchaseProgressStateType.VerificationFailed, errorMessage, purchaseVerificationPromise);
		}

		private static void OnResponseNull(Promise<VerificationResult> purchaseVerificationPromise, TransactionProduct transactionProduct)
		{
			string errorMessage =
				$"<BILLING> Purchase validation response Null, TransactionId: {transactionProduct.ExtraInfo} <BILLING>";
			CrashlyticsCustomLogsManager.LogBillingVerificationErrorResponseNull(PurchaseProgressStateType.VerificationError.ToString(), errorMessage);
			OnVerificationProblem(transactionProduct, PurchaseProgressStateType.VerificationError, errorMessage, purchaseVerificationPromise);
		}

		private static void OnPremiumItemNotFound(Promise<VerificationResult> purchaseVerificationPromise, TransactionProduct transactionProduct)
		{
			string errorMessage =
				$"<BILLING> Premium Item {transactionProduct.ProductId} could not be found: {transactionProduct.ExtraInfo} <BILLING>";
			CrashlyticsCustomLogsManager.LogBillingVerificationErrorPremiumItemNotFound(PurchaseProgressStateType.VerificationError.ToString(), errorMessage);
			OnVerificationProblem(transactionProduct, PurchaseProgressStateType.VerificationError, errorMessage, purchaseVerificationPromise);
		}

		/// <summary>
		/// Only logs; it neither resolves a promise nor stops InternalVerify from going on to the
		/// server.
		/// </summary>
		private static void HandleNoInfraTransactionId(TransactionProduct transactionProduct)
		{
			string errorMessage =
				$"<BILLING> InfraTransactionID is null or empty, Unable to ProcessTransaction, ProductId: {transactionProduct.ProductId} <BILLING>";
			CrashlyticsCustomLogsManager.LogBillingVerificationErrorNoInfraTransactionId(PurchaseProgressStateType.VerificationError.ToString(), errorMessage);

			Debugger.Log(errorMessage, Debugger.LogLevelType.Error);
			JellyServiceLocator.TraceLogManager.WriteEntry(errorMessage, "Main");
		}

		/// <summary>
		/// Shared ending for every failure: it resolves, never rejects, the promise with the given
		/// state and message, then logs.
		/// </summary>
		private static void OnVerificationProblem(TransactionProduct transactionProduct, PurchaseProgressStateType type, string errorMessage, Promise<VerificationResult> purchaseVerificationPromise)
		{
			purchaseVerificationPromise.Resolve(new VerificationResult(transactionProduct, type, errorMessage));
			Debugger.Log(errorMessage, Debugger.LogLevelType.Error);
			JellyServiceLocator.TraceLogManager.WriteEntry(errorMessage, "Main");
		}

		/// <summary>
		/// Reads the price tier for the transaction's saved internal id. A missing mapping or an
		/// unknown item gives tier 0, which is logged as an error and not reported; for tier 5, the
		/// string "5" is sent.
		/// </summary>
		private static void ReportInAppPurchase(string transactionId)
		{
			var internalId = JellyServiceLocator.PirateKingsShop.GetInternalIdByTransactionId(transactionId);
			var premiumItem = JellyServiceLocator.PirateKingsShop.GetPremiumItemByInternalId(internalId);
			var priceTier = premiumItem != null ? premiumItem.PriceTier : 0;

			if (priceTier > 0)
			{
				JellyServiceLocator.UserTrackingManager.ReportInAppPurchase(priceTier.ToString());
				Debugger.Log($"<BILLING> ReportInAppPurchase - price tier: {priceTier} <BILLING>");
			}
			else
			{
				Debugger.Log("<BILLING> price tier is 0 or less <BILLING>", Debugger.LogLevelType.Error);
			}
		}
	}
}
