/*
 * Popup payload for a raffle challenge that holds the trigger and visual data, plus the player's
 * score, remaining seconds and redirect action, all read from the challenge once at construction.
 */
using PirateKings.Framework.DataTypes.Challenges;

using Web_Service.ServerObjects.DataObjects;

namespace PirateKings.Framework.DataTypes
{
	public class RaffleChallengePopupData : PopupData
	{
		public RaffleChallengePopupData(PopupTrigger trigger, Challenge challengeInfo, ChallengeVisualData visualData)
		{
			this.Trigger = trigger;
			this.PlayerScore = challengeInfo.CurrentPlayerScore;
			this.RemainingSeconds = challengeInfo.RemainingSeconds;
			this.RedirectActionType = challengeInfo.RedirectActionType;
			this.VisualData = visualData;
		}

		public PopupTrigger Trigger { get; private set; }
		public long PlayerScore { get; private set; }
		public long RemainingSeconds { get; private set; }
		public ChallengeRedirectActionType RedirectActionType { get; private set; }
		public ChallengeVisualData VisualData { get; private set; }
	}
}
