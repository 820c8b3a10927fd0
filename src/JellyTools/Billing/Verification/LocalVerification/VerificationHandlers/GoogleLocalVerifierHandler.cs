/*
 * Verifies a transaction's receipt data and signature against the public key given at
 * construction, by calling a static Java method through Unity's Android bridge. Missing receipt
 * data or a missing signature gives VerificationError, which BillingManager leaves unconsumed. A
 * false answer from Java gives VerificationFailed, which the manager consumes as a failure. A true
 * answer gives VerificationSuccess.
 */
using JellyTools.Billing.Verification.LocalVerification.VerificationHandlers.Interfaces;
using JellyTools.Extensions;
using JellyTools.Billing.Misc;
using JellyTools.Utils;

namespace JellyTools.Billing.Verification.LocalVerification.VerificationHandlers
{
	public class GoogleLocalVerifierHandler : ILocalVerificationHandler
	{
		private readonly string _publicKey;

		public GoogleLocalVerifierHandler(string publicKey)
		{
			_publicKey = publicKey;
		}

		#region ILocalVerificationHandler implementation

		public VerificationResult Verify(ProductObject.TransactionProduct transactionProduct)
		{
			// The receipt data is treated as the signed JSON that the signature must match.
			var originalJson = ExtractOriginalJson(transactionProduct);
			var receiptData = originalJson;
			var receiptSignature = transactionProduct.ReceiptSignature;

			// Checked before the signature, so when both are missing, the reported error is the
			// JSON one.
			if (receiptData.IsNullOrEmpty())
			{
                return new VerificationResult(transactionProduct, PurchaseProgressStateType.VerificationError, OriginalJsonIsNull);
			}

			if (receiptSignature.IsNullOrEmpty())
			{
                return new VerificationResult(transactionProduct, PurchaseProgressStateType.VerificationError, SignatureIsNull);
			}

			// Reached only when both strings are non-empty.
			var isValid = GetVerificationResult(receiptData, receiptSignature);
			var error = string.Empty;

			if (!isValid)
			{
                error = InternalVerificationFailed;
			}

			return new VerificationResult(transactionProduct, isValid ? PurchaseProgressStateType.VerificationSuccess : PurchaseProgressStateType.VerificationFailed, error);
		}

		private string ExtractOriginalJson(ProductObject.TransactionProduct transactionProduct)
		{
			return transactionProduct.ReceiptData;
		}

		private bool GetVerificationResult(string signedData, string signature)
		{
			bool isSuccess;
			// The using block releases the Java class reference after the single static call. This
			// needs an Android runtime with the Java class present.
			using (var obj = new UnityEngine.AndroidJavaClass("com.prime31.util.Security"))
			{
				isSuccess = obj.CallStatic<bool>("verifyPurchase", _publicKey, signedData, signature);
			}

			return isSuccess;
		}
        #endregion

        #region Constants

        private const string OriginalJsonIsNull = "OriginalJson is null or empty";
        private const string SignatureIsNull = "Signature is null or empty";
        private const string InternalVerificationFailed = "internal verification failed";

        #endregion
    }
}
