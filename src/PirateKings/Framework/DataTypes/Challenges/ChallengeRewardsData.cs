/*
 * Holds the prize tiers and the unclaimed-gift info taken from a challenge response. The list and
 * gift object are the response's own references, not copies.
 */
using System.Collections.Generic;

using Web_Service.ServerObjects.DataObjects;

using PirateKings.Assets.Scripts.Web_Service.ServerObjects.Responses;

namespace PirateKings.Framework.DataTypes.Challenges
{
    public class ChallengeRewardsData
    {
        public List<ChallengeTierData> ChallengePrizeTiers;
        public ChallengeGiftInfo ChallengeUnclaimedGiftInfo;

        public ChallengeRewardsData(GetChallengeResponse response)
        {
            ChallengePrizeTiers = response.ChallengePositionPrize;
            ChallengeUnclaimedGiftInfo = response.GiftInformation;
        }

        /// <summary>
        /// Returns true only if the gift info exists, its ended-tournament prize list exists and
        /// that list has at least one entry.
        /// </summary>
        public bool HasUnclaimedGifts()
        {
            return ChallengeUnclaimedGiftInfo != null && ChallengeUnclaimedGiftInfo.EndedTournamentPrize != null &&
                   ChallengeUnclaimedGiftInfo.EndedTournamentPrize.Count > 0;
        }
    }
}
