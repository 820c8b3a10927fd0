using JellyTools.Billing.ProductObject;

namespace JellyTools.Billing.Verification.LocalVerification.VerificationHandlers.Interfaces
{
    /// <summary>
    ///     Verifies a transaction on the device (without the server).
    /// </summary>
    public interface ILocalVerificationHandler
    {
        VerificationResult Verify(TransactionProduct transactionProduct);
    }
}
