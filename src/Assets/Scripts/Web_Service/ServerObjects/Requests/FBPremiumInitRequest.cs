/*
 * Request that carries one premium item id alongside the base player credentials; the constructor
 * copies the id as given and adds nothing else.
 */
using PirateKings.Assets.Scripts.Web_Service.ServerObjects.Types;

namespace Assets.Scripts.Web_Service.ServerObjects.Requests
{
    internal class FBPremiumInitRequest : BasePlayerRequest
    {
        public string PremiumItemId;

        public FBPremiumInitRequest(string secretKey, string sessionToken, string businessToken, string premiumItemId)
            : base(secretKey, sessionToken, businessToken)
        {
            PremiumItemId = premiumItemId;
        }
    }
}
