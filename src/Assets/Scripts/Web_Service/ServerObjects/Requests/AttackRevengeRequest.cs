/*
 * Revenge-attack request that adds a revenge index and an item type to the base player
 * credentials.
 */
using Assets.Scripts.Web_Service.ServerObjects;

namespace Assets.Scripts.Web_Service.ServerObjects.Requests
{
    internal class AttackRevengeRequest : BasePlayerRequest
    {
        /// <summary>
        /// RevengeIndex is declared as a string, not a number, so callers pass the index as text.
        /// </summary>
        public string RevengeIndex;
        public string ItemType;

        public AttackRevengeRequest(string secretKey, string sessionToken, string businessToken, string revengeIndex, string itemType)
            : base(secretKey, sessionToken, businessToken)
        {
            RevengeIndex = revengeIndex;
            ItemType = itemType;
        }
    }
}
