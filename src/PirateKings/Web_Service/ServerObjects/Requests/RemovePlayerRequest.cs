/*
 * Request that names a player by secret key, which is stored in PlayerId beside the base player
 * credentials.
 */
namespace PirateKings.Web_Service.ServerObjects.Requests
{
    using global::Assets.Scripts.Web_Service.ServerObjects.Requests;

    public class RemovePlayerRequest : BasePlayerRequest
	{
		public string PlayerId;

		public RemovePlayerRequest(string secretKey, string sessionToken, string businessToken, string friendSecretKey)
			: base(secretKey, sessionToken, businessToken)
		{
			this.PlayerId = friendSecretKey;
		}
	}
}
