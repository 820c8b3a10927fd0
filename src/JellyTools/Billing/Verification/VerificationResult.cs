using System.Text;
using JellyTools.Billing.ProductObject;
using JellyTools.Billing.Misc;

namespace JellyTools.Billing.Verification
{
	/// <summary>
	/// Represents a result of a purchase verification, with the VerificationState set to the result status, and the corresponding TransactionProduct that had been verifed.
	/// </summary>
	public class VerificationResult
	{
		public VerificationResult(TransactionProduct verifiedProduct, PurchaseProgressStateType verificationState, string error = "")
		{
			VerifiedProduct = verifiedProduct;
			VerificationState = verificationState;
			Error = error;
		}

		public TransactionProduct VerifiedProduct { get; private set; }
		public PurchaseProgressStateType VerificationState { get; set; }
		public string Error { get; private set; }

		public override string ToString()
		{
			var sb = new StringBuilder();
			sb.AppendLine("\n[VerificationResult]");
			sb.AppendLine(VerifiedProduct.ToString());
			sb.AppendLine("VerificationState: " + VerificationState);
			sb.AppendLine("Error: " + Error);
			return sb.ToString();
		}
	}
}
