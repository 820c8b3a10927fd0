/*
 * Popup payload that snapshots a Challenge at construction: trigger, remaining time, score,
 * redirect action, tier index, prize tiers and visuals. Later changes to the Challenge are not
 * reflected here.
 */
using System.Collections.Generic;

using PirateKings.Framework.DataTypes.Challenges;
using Web_Service.ServerObjects.DataObjects;

namespace PirateKings.Framework.DataTypes
{
    public class GenericChallengePopupData : PopupData
    {
        public PopupTrigger Trigger { get; private set; }

        /// <summary>
        /// Publicly settable, so a caller can keep this copy's countdown current while the popup is
        /// shown.
        /// </summary>
        public long RemainingSeconds { get; set; }

		public long PlayerScore { get; private set; }

		public ChallengeRedirectActionType RedirectActionType { get; private set; }

        public int CurrentTierIndex { get; private set; }

		public List<ChallengeTierData> ChallengePrizeTiers { get; private set; }

		public ChallengeVisualData VisualData { get; private set; }

		/// <summary>
		/// The tiers and visuals are stored by reference, while the scalar fields are copied from
		/// the challenge at this moment.
		/// </summary>
		public GenericChallengePopupData(PopupTrigger trigger, Challenge challengeInfo, List<ChallengeTierData> challengePrizeTiers, ChallengeVisualData visualData)
        {
            Trigger = trigger;
            RemainingSeconds = challengeInfo.RemainingSeconds;
			PlayerScore = challengeInfo.CurrentPlayerScore;            
			RedirectActionType = challengeInfo.RedirectActionType;
            CurrentTierIndex = challengeInfo.CurrentTierIndex;
			ChallengePrizeTiers = challengePrizeTiers;

			VisualData = visualData;
        }
    }
}
