/*
 * Carries one purchase between engines, the manager and verifiers: product id, store transaction
 * id, receipt data and signature, plus caller data. ExtraInfo is the only property that can be
 * changed after construction. It receives the constructor's attachedData argument.
 */
using System.Text;

namespace JellyTools.Billing.ProductObject
{
    /// <summary>
    ///     Defines a transaction or a consumable product.
    /// </summary>
    public class TransactionProduct
    {
        public TransactionProduct(string productId, string transactionId,
            string receiptSignature, string receiptData, string attachedData)
        {
            ProductId = productId;
            TransactionId = transactionId;
            ReceiptSignature = receiptSignature;
            ReceiptData = receiptData;
            ExtraInfo = attachedData;
        }

        public string ProductId { get; private set; }
        public string TransactionId { get; private set; }
        public string ReceiptSignature { get; private set; }
        public string ReceiptData { get; private set; }
        /// <summary>
        /// Holds the request's extra data. It is publicly settable, unlike the other properties.
        /// </summary>
        public string ExtraInfo { get; set; }

        /// <summary>
        /// Starts with a newline so the dump begins on its own line in logs. Two labels differ from
        /// the property names: ReceiptData appears as "Receipt" and ExtraInfo as "AttachedData".
        /// </summary>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.AppendLine("\n[TransactionProduct]");
            sb.AppendLine("ProductId = " + ProductId);
            sb.AppendLine("TransactionId = " + TransactionId);
            sb.AppendLine("Receipt = " + ReceiptData);
            sb.AppendLine("ReceiptSignature = " + ReceiptSignature);
            sb.AppendLine("AttachedData = " + ExtraInfo);

            return sb.ToString();
        }
    }
}
