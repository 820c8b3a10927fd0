/*
 * Describes one step of a purchase, pairing a state with the transaction it concerns and an error
 * text.
 */
using JellyTools.Billing.Misc;
using JellyTools.Billing.ProductObject;

namespace JellyTools.Billing.BillingEventArgs
{
    /// <summary>
    ///     A step of a purchase: its state, the transaction it concerns and the error, if any.
    /// </summary>
    public class PurchaseProgressEventArgs
    {
        /// <summary>
        /// The values are set once here, because the property setters are private.
        /// </summary>
        public PurchaseProgressEventArgs(PurchaseProgressStateType progressState, TransactionProduct transactionProduct, string errorMessage)
        {
            ProgressState = progressState;
            TransactionProduct = transactionProduct;
            ErrorMessage = errorMessage;
        }

        public PurchaseProgressStateType ProgressState { get; private set; }
        public TransactionProduct TransactionProduct { get; private set; }
        public string ErrorMessage { get; private set; }

        /// <summary>
        /// The transaction is appended after the error, so the output relies on the
        /// TransactionProduct's own ToString, or shows nothing for a null transaction.
        /// </summary>
        public override string ToString()
        {
            return string.Format("[PurchaseProgressEventArgs] State: {0}, Error: {1} {2}", ProgressState, ErrorMessage, TransactionProduct);
        }
    }
}
