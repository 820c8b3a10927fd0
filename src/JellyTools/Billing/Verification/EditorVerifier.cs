/*
 * Reports every product as verified without inspecting receipts. Each result is created and handed
 * to the callback inside the call.
 */
using JellyTools.Extensions;
using System;
using System.Collections.Generic;
using JellyTools.Billing.ProductObject;
using JellyTools.Billing.Misc;
using JellyTools.Billing.Verification.Interfaces;

namespace JellyTools.Billing.Verification
{
    /// <summary>
    ///  Mock implementation of a verifier for editor only where verifying is not possible. Simply calls back with a successful result for every product.
    /// </summary>
    public class EditorVerifier : IVerifier
    {
        #region Implementation of IVerifier

        public void Verify(TransactionProduct transactionProduct, Action<VerificationResult> verificationCallback)
        {
            // No error text is given, so Error takes the empty default.
            var result = new VerificationResult(transactionProduct, PurchaseProgressStateType.VerificationSuccess);
            verificationCallback.SafeInvoke(result);
        }

        public void VerifyMultiple(List<TransactionProduct> transactionProducts, Action<List<VerificationResult>> verificationCallback)
        {
            var verificationResults = new List<VerificationResult>();

            // A null or empty list still reaches the callback, as an empty result list, so callers
            // are always answered.
            if (!transactionProducts.IsNullOrEmpty())
            {
                foreach (var product in transactionProducts)
                {
                    var result = new VerificationResult(product, PurchaseProgressStateType.VerificationSuccess);
                    verificationResults.Add(result);
                }
            }

            verificationCallback.SafeInvoke(verificationResults);
        }

        #endregion Implementation of IVerifier
    }
}
