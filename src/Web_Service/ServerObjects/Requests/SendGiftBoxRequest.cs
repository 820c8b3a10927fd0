/*
 * Gift box request that names a box id and a list of GiftPlayer entries beside the base
 * credentials.
 */
using System.Collections.Generic;
using Assets.Scripts.Web_Service.ServerObjects.Requests;
using Web_Service.ServerObjects.DataObjects;

namespace Web_Service.ServerObjects.Requests
{
    // [0284]
    public class SendGiftBoxRequest : BasePlayerRequest
    {
        public string GiftBoxId;
        public List<GiftPlayer> Players;

        public SendGiftBoxRequest(string giftBoxId, List<GiftPlayer> players,
                                  string secretKey, string sessionToken, string businessToken)
            : base(secretKey, sessionToken, businessToken)
        {
            GiftBoxId = giftBoxId;
            // Stores the caller's list reference itself, so later changes to that list show up in
            // this request.
            Players = players;
        }
    }
}
