/*
 * Attack request that carries a friend and an item type along with the base player credentials.
 */
using Assets.Scripts.Web_Service.ServerObjects;

namespace Assets.Scripts.Web_Service.ServerObjects.Requests
{
    internal class AttackFriendRequest : BasePlayerRequest
    {
        public string PlayerId;
        public string ItemType;

        public AttackFriendRequest(string secretKey, string sessionToken, string businessToken, string friendSecretKey, string itemType)
            : base(secretKey, sessionToken, businessToken)
        {
            // PlayerId is filled from the friendSecretKey argument, so this field holds the
            // friend's secret key.
            PlayerId = friendSecretKey;
            ItemType = itemType;
        }
    }
}
