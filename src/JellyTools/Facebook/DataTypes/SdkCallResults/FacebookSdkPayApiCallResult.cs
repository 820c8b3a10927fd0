namespace JellyTools.Facebook.DataTypes.SdkCallResults
{
    /// <summary>
    /// The answer of a Facebook web payment: the payment id, its status and the signed request the server verifies.
    /// </summary>
    public class FacebookSdkPayApiCallResult
    {
        public FacebookSdkPayApiCallResult(string paymentId, string status, string signedRequest)
        {
            PaymentId = paymentId;
            Status = status;
            SignedRequest = signedRequest;
        }

        public string PaymentId { get; private set; }
        public string Status { get; private set; }
        public string SignedRequest { get; private set; }
    }
}
