/*
 * Request that names a friend by secret key. PlayerId takes that key and FBID is always set to an
 * empty string, and both setters are private.
 */
namespace PirateKings.Assets.Scripts.Web_Service.ServerObjects.Requests
{
    using global::Assets.Scripts.Web_Service.ServerObjects.Requests;

    public class SendFourthShieldRequest : BasePlayerRequest
    {
        public string FBID { get; private set; }

        public string PlayerId { get; private set; }

        public SendFourthShieldRequest(string friendSecretKey, string secretKey, string sessionToken, string businessToken)
            : base(secretKey, sessionToken, businessToken)
        {
            this.PlayerId = friendSecretKey;
            this.FBID = string.Empty;
        }
    }
}
