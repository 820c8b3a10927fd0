/*
 * Challenge reply: an id, the player score, remaining seconds, a list of ChallengeTierData prizes
 * and gift information, plus base response fields.
 */
using Web_Service.ServerObjects.DataObjects;

namespace PirateKings.Assets.Scripts.Web_Service.ServerObjects.Responses
{
    public class GetChallengeResponse : BaseServerResponse
    {
        public string ChallengeId;
        public long PlayerScore;
        public long RemaningTimeInSec;
        public System.Collections.Generic.List<ChallengeTierData> ChallengePositionPrize;
        public ChallengeGiftInfo GiftInformation;
    }
}
