/*
 * Defines challenge data shapes: ChallengeInfo with its dynamic data, plus two types that reuse
 * the tournament gift and prize classes, so challenges share their fields and the prize JSON-text
 * helper.
 */
namespace Web_Service.ServerObjects.DataObjects
{
    public class ChallengeDynamicData
    {
        public string AssetBundleId;
        public int AssetBundleVersion;
        public ChallengeRedirectActionType ChallengeRedirectAction;
        public ChallengeType ChallengeType;
    }

    public class ChallengeGiftInfo : TournamentGiftInformation
    {
    }

    public class ChallengeInfo
    {
        public string ChallengeId;
        public string ChallengeName;
        public long RemaningTimeInSec;
        public long PlayerScore;
        public ChallengeDynamicData ChallengeDynamicData;
        public bool IsChallengeClaimed;
        public int ShowTimerBeforeChallengeEndedInSec;
    }

    public class ChallengeTierData : TournamentLeaderboardPositionPrize
    {
	    /// <summary>
	    /// This is a read-only view of the inherited PositionOperatorValue1 and has no backing
	    /// field of its own.
	    /// </summary>
	    public long TierTargetScore
	    {
		    get { return PositionOperatorValue1; }
	    }
    }
}
