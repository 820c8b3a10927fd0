using System;
using System.Collections.Generic;
using JellyTools.Billing.ProductObject;

namespace JellyTools.Billing.Verification.Interfaces
{
    /// <summary>
    ///     Verifies paid transactions (e.g. the receipt against the game server).
    /// </summary>
    public interface IVerifier
    {
        void Verify(TransactionProduct transactionProduct, Action<VerificationResult> verificationCallback);
        void VerifyMultiple(List<TransactionProduct> transactionProducts, Action<List<VerificationResult>> verificationCallback);
    }
}
