/*
 * Request that carries a transaction id beside the base player credentials; the id is stored
 * unchanged.
 */
namespace PirateKings.Assets.Scripts.Web_Service.ServerObjects.Requests
{
    using global::Assets.Scripts.Web_Service.ServerObjects.Requests;

    public class CancelTransactionRequest : BasePlayerRequest
    {
        public string TransactionId;

        public CancelTransactionRequest(string secretKey, string sessionToken, string businessToken, string transactionId)
            : base(secretKey, sessionToken, businessToken)
        {
            this.TransactionId = transactionId;
        }
    }
}
