/*
 * Start request for the three-chest after-purchase mini game. The parameterless constructor leaves
 * Data null; the other carries the chest rewards.
 */
using PirateKings.Framework.DataTypes.MiniGames.AfterPurchase3Chests;

namespace PirateKings.Framework.DataTypes.MiniGames
{
	public class StartMGAP3ChestsRequest : StartMiniGameRequest
	{
		public MiniGameAfterPurchase3ChestsReward Data { get; private set; }

		public StartMGAP3ChestsRequest() : base(MiniGameNameType.GiftAfterPurchase3Chests)
		{
		}

		public StartMGAP3ChestsRequest(MiniGameAfterPurchase3ChestsReward data) : base(MiniGameNameType.GiftAfterPurchase3Chests)
		{
			Data = data;
		}
	}
}
