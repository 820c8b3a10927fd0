/*
 * Popup payload for a video bonus claim that also decides how the popup is presented. The numeric
 * prize type from the response is cast to a chest prize type, the popup is marked as an effects
 * popup, and the requested background depends on the prize.
 */
using PirateKings.GUI.Darkbackground;

namespace PirateKings.Framework.DataTypes
{
	public class VideoBonusClaimResponseData : PopupData
	{
		private ChestsTriggerController.ChestPrizeType _chestPrizeType;

		public VideoBonusClaimResponseData(VideoBonusClaimResponse videoBonusClaimResponse)
		{
			this.VideoBonusClaimResponse = videoBonusClaimResponse;
			this._chestPrizeType = (ChestsTriggerController.ChestPrizeType)this.VideoBonusClaimResponse.Prize.PrizeType;

			this.IsFxPopup = true;

			// Pirate avatar prizes, special or regular, get no background, and every other prize
			// gets the half-black one.
			bool hasCharacter = this.ChestPrizeType == ChestsTriggerController.ChestPrizeType.SpecialPirateAvatar || this.ChestPrizeType == ChestsTriggerController.ChestPrizeType.PirateAvatar;

			if (hasCharacter)
			{
				this.RequestedBackground = StrangeUguiDarkBackgrounds.BackgroundType.None;
			}
			else
			{
				this.RequestedBackground = StrangeUguiDarkBackgrounds.BackgroundType.HalfBlack;
			}
		}

		public VideoBonusClaimResponse VideoBonusClaimResponse
		{
			get; private set;
		}

		public ChestsTriggerController.ChestPrizeType ChestPrizeType
		{
			get
			{
				return this._chestPrizeType;
			}
		}
	}
}
