/*
 * Transaction start request with an internal id and a platform, reusing LoginRequest's platform
 * enum; both values are copied as given.
 */
namespace PirateKings.Assets.Scripts.Web_Service.ServerObjects.Requests
{
    using global::Assets.Scripts.Web_Service.ServerObjects.Requests;

    public class StartTransactionRequest : BasePlayerRequest
    {
        public string InternalId;

        public LoginRequest.PlatformType Platform;

        public StartTransactionRequest(string secretKey, string sessionToken, string businessToken, string internalId, LoginRequest.PlatformType platform) 
            : base(secretKey, sessionToken, businessToken)
        {
            this.InternalId = internalId;
            this.Platform = platform;
        }
    }
}
