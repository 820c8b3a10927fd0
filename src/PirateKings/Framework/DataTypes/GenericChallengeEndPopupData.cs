/*
 * Popup payload for a challenge's end: the trigger, the final score, the visual data and gift info
 * taken from the rewards data.
 */
using PirateKings.Framework.DataTypes.Challenges;

using Web_Service.ServerObjects.DataObjects;

namespace PirateKings.Framework.DataTypes
{
	public class GenericChallengeEndPopupData : PopupData
	{
		public PopupTrigger Trigger { get; private set; }

		public bool HasUnclaimedGifts { get; private set; }

		public ChallengeGiftInfo GiftInfo { get; private set; }

		public long PlayerScore { get; private set; }

		public ChallengeVisualData VisualData { get; private set; }

		public GenericChallengeEndPopupData(PopupTrigger trigger, long playerScore, ChallengeRewardsData rewardsData, ChallengeVisualData visualData)
		{
			Trigger = trigger;
			PlayerScore = playerScore;

			// GiftInfo is never null. When no unclaimed gifts exist, it is a fresh empty
			// ChallengeGiftInfo instead of the response's object.
			HasUnclaimedGifts = rewardsData.HasUnclaimedGifts();
			if(HasUnclaimedGifts)
			{
				GiftInfo = rewardsData.ChallengeUnclaimedGiftInfo;
			}
			else
			{
				GiftInfo = new ChallengeGiftInfo();
			}

			VisualData = visualData;
		}
	}
}
