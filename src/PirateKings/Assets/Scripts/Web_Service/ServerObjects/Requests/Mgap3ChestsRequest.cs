/*
 * Request with a spin count; the purchasedSpins argument comes first in the constructor and is
 * stored in Spins.
 */
namespace PirateKings.Assets.Scripts.Web_Service.ServerObjects.Requests
{
    using global::Assets.Scripts.Web_Service.ServerObjects.Requests;

    public class Mgap3ChestsRequest : BasePlayerRequest
    {
        public int Spins;

        public Mgap3ChestsRequest(int purchasedSpins, string secretKey, string sessionToken, string businessToken)
            : base(secretKey, sessionToken, businessToken)
        {
            Spins = purchasedSpins;
        }
    }
}
