/*
 * Request that carries an array of friend Facebook ids plus the base credentials. StealRequest
 * builds on it, and the array reference is stored without copying.
 */
namespace Assets.Scripts.Web_Service.ServerObjects.Requests
{
    public class FriendsListRequest : BasePlayerRequest
    {
        public string[] FriendFBIDs;

        public FriendsListRequest(string secretKey, string sessionToken, string businessToken, string[] friendFbiDs)
            : base(secretKey, sessionToken, businessToken)
        {
            FriendFBIDs = friendFbiDs;
        }
    }
}
