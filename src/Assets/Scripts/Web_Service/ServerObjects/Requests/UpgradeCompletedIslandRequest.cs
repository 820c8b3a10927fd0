/*
 * Island upgrade request that carries a byte island index, limited to 0 to 255, alongside the base
 * player credentials.
 */
namespace Assets.Scripts.Web_Service.ServerObjects.Requests
{
    using PirateKings.Assets.Scripts.Web_Service.ServerObjects;

    public class UpgradeCompletedIslandRequest : BasePlayerRequest
    {
        public byte islandIndex;

        public UpgradeCompletedIslandRequest(string secretKey, string sessionToken, string businessToken, byte islandIndex) : base(secretKey, sessionToken, businessToken)
        {
            this.islandIndex = islandIndex;
        }
    }
}
