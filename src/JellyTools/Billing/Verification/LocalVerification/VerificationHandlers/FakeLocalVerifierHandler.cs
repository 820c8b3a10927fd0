/*
 * Local verification handler that returns VerificationSuccess with an empty error for any
 * transaction, even one with missing receipt data or a missing signature. LocalVerifier uses it on
 * every platform other than Android.
 */
using JellyTools.Billing.ProductObject;
using JellyTools.Billing.Misc;
using JellyTools.Billing.Verification.LocalVerification.VerificationHandlers.Interfaces;

namespace JellyTools.Billing.Verification.LocalVerification.VerificationHandlers
{
	public class FakeLocalVerifierHandler : ILocalVerificationHandler
	{
		#region ILocalVerificationHandler implementation

		public VerificationResult Verify(TransactionProduct transactionProduct)
		{
			return new VerificationResult(transactionProduct, PurchaseProgressStateType.VerificationSuccess);
		}

		#endregion
	}
}
