/*
 * Describes a three-chest reward: one prize chest plus the remaining chests, each of which may
 * carry a valuable, a regeneration powerup or a cap powerup, with validity checks at both levels.
 */
namespace Web_Service.ServerObjects.DataObjects
{
	using System;
	using System.Collections.Generic;
	using PirateKings.Framework.DataTypes.MiniGames;
	using PirateKings.Assets.Scripts.Framework.DataTypes.Powerups.ServerData;

	public class Mgap3ChestsRewardServerData
	{
		public MiniGameAfterPurchaseChestRewardServerData PrizeChest;
		public List<MiniGameAfterPurchaseChestRewardServerData> RemainingChestRewards;
		
		#region Ctor
		public Mgap3ChestsRewardServerData()
		{
		}
		#endregion

		public bool IsDataValid()
		{
			// Valid only with a valid prize chest and exactly two remaining chests that are both
			// valid; the && order checks the count before indices 0 and 1 are read.
			bool isValid = PrizeChest != null && PrizeChest.IsValid() 
				&& RemainingChestRewards != null && RemainingChestRewards.Count == 2
				&& RemainingChestRewards[0].IsValid() && RemainingChestRewards[1].IsValid();

			return isValid;
		}
	}

	public class MiniGameAfterPurchaseChestRewardServerData
	{
		public MiniGameAfterPurchaseValuable Valuable;
		public SpinsRegenerationPowerupServerData RegenerationPowerup;
		public SpinCapPowerupServerData EnlargeCapPowerup;

		#region Ctor

		public MiniGameAfterPurchaseChestRewardServerData()
		{
		}

		#endregion

		public bool IsValid()
		{
			// A chest counts as valid when at least one of its three rewards is set, and more than
			// one may be.
			bool isValid = Valuable != null || RegenerationPowerup != null || EnlargeCapPowerup != null;
			return isValid;
		}
	}

	public class MiniGameAfterPurchaseValuable
	{
		public MgapValuableType Type;
		public long Amount;
		#region Ctor

		public MiniGameAfterPurchaseValuable()
		{
		}
		#endregion
	}


}
