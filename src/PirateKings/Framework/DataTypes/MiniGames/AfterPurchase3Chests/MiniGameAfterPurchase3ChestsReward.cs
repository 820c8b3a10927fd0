/*
 * Builds the result of a three-chest after-purchase mini game: one won chest plus the chests not
 * won. Real server data is converted directly. Mock data is first turned into the same server data
 * shape, so both sources go through the same MiniGameAfterPurchaseChestReward conversion and
 * GetRewardType logic.
 */
using System.Collections.Generic;

using Web_Service.ServerObjects.DataObjects;

using PirateKings.Assets.Scripts.Framework.DataTypes.MiniGames.AfterPurchase3Chests;
using MiniGameAfterPurchaseChestReward = PirateKings.Assets.Scripts.Framework.DataTypes.MiniGames.AfterPurchase3Chests.MiniGameAfterPurchaseChestReward;
using PirateKings.Framework.ScriptableObjectTypes;

using MiniGameAfterPurchaseRewardType = PirateKings.Framework.DataTypes.MiniGames.AfterPurchase3Chests.MiniGameAfterPurchaseRewardType;

namespace PirateKings.Framework.DataTypes.MiniGames.AfterPurchase3Chests
{
    public class MiniGameAfterPurchase3ChestsReward
    {
        /// <summary>
        /// PrizeChest becomes RewardWon. Each remaining chest becomes a missed reward, in server
        /// order.
        /// </summary>
        public MiniGameAfterPurchase3ChestsReward(Mgap3ChestsRewardServerData serverData)
        {
            RewardWon = new MiniGameAfterPurchaseChestReward(serverData.PrizeChest);
            RewardsMissed = new List<MiniGameAfterPurchaseChestReward>();

            foreach (MiniGameAfterPurchaseChestRewardServerData reward in serverData.RemainingChestRewards)
            {
                RewardsMissed.Add(new MiniGameAfterPurchaseChestReward(reward));
            }
        }

        /// <summary>
        /// Each mock chest becomes synthetic server data holding exactly one part that matches its
        /// GiftType. A GiftType outside the four handled ones leaves every part null, so that chest
        /// reports None. If several chests are marked won, the last one ends up in RewardWon; if
        /// none is marked, RewardWon stays null.
        /// </summary>
        public MiniGameAfterPurchase3ChestsReward(MiniGameAfterPurchase3ChestsMockData mockData)
        {
            RewardsMissed = new List<MiniGameAfterPurchaseChestReward>();

            foreach (MiniGameAfterPurchaseChestRewardMockData chest in mockData.ChestsMockData)
            {
                MiniGameAfterPurchaseChestRewardServerData data = new MiniGameAfterPurchaseChestRewardServerData();
                // Cash and Spins are both valuables, distinguished only by the Type written below.
                bool isValuable = chest.GiftType == MiniGameAfterPurchaseRewardType.Cash || chest.GiftType == MiniGameAfterPurchaseRewardType.Spins;
                bool isEnlargeCapType = chest.GiftType == MiniGameAfterPurchaseRewardType.PowerUpSpinCap;
                bool isEnlargeRegenerationType = chest.GiftType == MiniGameAfterPurchaseRewardType.PowerUpSpinRegeneration;

                if (isValuable)
                {
                    // The mock GiftAmount is used as the amount, and the valuable type mirrors the
                    // reward type.
                    data.Valuable = new MiniGameAfterPurchaseValuable
                    {
                        Amount = chest.GiftAmount,
                        Type = chest.GiftType == MiniGameAfterPurchaseRewardType.Cash ? MgapValuableType.Cash : MgapValuableType.Spins
                    };
                }
                else if (isEnlargeCapType)
                {
                    // Fixed sample cap powerup: 172800 seconds is 48 hours, with full time
                    // remaining and a cap value of 100.
                    Assets.Scripts.Framework.DataTypes.Powerups.ServerData.SpinCapPowerupServerData enlargeCapPowerup =
                        new Assets.Scripts.Framework.DataTypes.Powerups.ServerData.SpinCapPowerupServerData
                        {
                            DurationInSeconds = 172800,
                            RemainingSeconds = 172800,
                            Description = "Increase spin-bar size by 50 spins",
                            PowerupName = "SPINS FUEL",
                            Cap = 100
                        };

                    data.EnlargeCapPowerup = enlargeCapPowerup;
                }
                else if (isEnlargeRegenerationType)
                {
                    // Fixed sample regeneration powerup: 86400 seconds is 24 hours, with full time
                    // remaining and 10 spins to add.
                    Assets.Scripts.Framework.DataTypes.Powerups.ServerData.SpinsRegenerationPowerupServerData enlargeRegeneration =
                        new Assets.Scripts.Framework.DataTypes.Powerups.ServerData.SpinsRegenerationPowerupServerData
                        {
                            DurationInSeconds = 86400,
                            RemainingSeconds = 86400,
                            Description = "Get more spins per hour",
                            PowerupName = "TIMER HACK",
                            SpinsToAdd = 10
                    };

                    data.RegenerationPowerup = enlargeRegeneration;
                }

                // Won and missed chests go through the same conversion; only the destination
                // differs.
                if (chest.IsWon)
                {
                    RewardWon = new MiniGameAfterPurchaseChestReward(data);
                }
                else
                {
                    RewardsMissed.Add(new MiniGameAfterPurchaseChestReward(data));
                }
            }
        }

        public MiniGameAfterPurchaseChestReward RewardWon { get; private set; }
        public List<MiniGameAfterPurchaseChestReward> RewardsMissed { get; private set; }
    }
}
