/*
 * Steal request that extends FriendsListRequest with a byte steal index, so the index ranges from
 * 0 to 255; the base constructor already sets the friend id array.
 */
namespace Assets.Scripts.Web_Service.ServerObjects.Requests
{
    public class StealRequest : FriendsListRequest
    {
        public byte StealIndex;

        public StealRequest(string secretKey, string sessionToken, string businessToken, byte stealIndex, string[] friendFbiDs)
            : base(secretKey, sessionToken, businessToken, friendFbiDs)
        {
            StealIndex = stealIndex;
            FriendFBIDs = friendFbiDs;
        }
    }
}
