/*
 * Request that names a friend by secret key, which is stored in PlayerId beside the base player
 * credentials.
 */
namespace PirateKings.Web_Service.ServerObjects.Requests
{
    using global::Assets.Scripts.Web_Service.ServerObjects.Requests;

    public class DeclineFriendRequest : BasePlayerRequest
	{
		public string PlayerId;

		public DeclineFriendRequest(string secretKey, string sessionToken, string businessToken, string friendSecretKey)
			: base(secretKey, sessionToken, businessToken)
		{
			this.PlayerId = friendSecretKey;
		}
	}
}
