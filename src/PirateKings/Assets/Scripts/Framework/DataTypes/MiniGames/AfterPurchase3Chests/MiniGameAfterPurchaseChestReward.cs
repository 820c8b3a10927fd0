/*
 * Turns one chest's server reward data into client objects and classifies the chest. The
 * constructor converts each part the server sent, a valuable gift, a regeneration powerup or a cap
 * powerup, and leaves absent parts null. GetRewardType then reads those fields to pick a reward
 * type.
 */
using PirateKings.Assets.Scripts.Framework.DataTypes.Powerups.ConcretePowerups;
using PirateKings.Framework.DataTypes.MiniGames;
using PirateKings.Framework.DataTypes.MiniGames.AfterPurchase3Chests;
using Web_Service.ServerObjects.DataObjects;

namespace PirateKings.Assets.Scripts.Framework.DataTypes.MiniGames.AfterPurchase3Chests
{
    public class MiniGameAfterPurchaseChestReward
    {
        /// <summary>
        /// Each part is converted independently, so a server payload carrying several parts fills
        /// several properties. GetRewardType then reports only one of them.
        /// </summary>
        public MiniGameAfterPurchaseChestReward(MiniGameAfterPurchaseChestRewardServerData serverData)
        {
            if (serverData.Valuable != null)
            {
                Valuable = new PirateKings.Framework.DataTypes.MiniGames.MgapValuableGift(serverData.Valuable);
            }

            if (serverData.RegenerationPowerup != null)
            {
                SpinRegenerationPowerup = new SpinRegenerationPowerup(serverData.RegenerationPowerup);
            }
            if (serverData.EnlargeCapPowerup != null)
            {
                SpinCapPowerup = new SpinCapPowerup(serverData.EnlargeCapPowerup);
            }
        }

        public PirateKings.Framework.DataTypes.MiniGames.MgapValuableGift Valuable { get; set; }

        //Power ups        
        public SpinRegenerationPowerup SpinRegenerationPowerup { get; set; }
        public SpinCapPowerup SpinCapPowerup { get; set; }

        /// <summary>
        /// If Valuable is set, only its Type decides: Cash or Spins. Any other valuable type
        /// returns None, and the powerups are not consulted even if they are also set.
        /// </summary>
        public MiniGameAfterPurchaseRewardType GetRewardType()
        {
            if (Valuable != null)
            {
                if (Valuable.Type == MgapValuableType.Cash)
                {
                    return MiniGameAfterPurchaseRewardType.Cash;
                }

                if (Valuable.Type == MgapValuableType.Spins)
                {
                    return MiniGameAfterPurchaseRewardType.Spins;
                }
            }
            else
            {
                // With no valuable, regeneration is checked before cap, so a chest holding both
                // reports PowerUpSpinRegeneration. A chest with nothing set reports None.
                if (SpinRegenerationPowerup != null)
                {
                    return MiniGameAfterPurchaseRewardType.PowerUpSpinRegeneration;
                }

                if (SpinCapPowerup != null)
                {
                    return MiniGameAfterPurchaseRewardType.PowerUpSpinCap;
                }
            }

            return MiniGameAfterPurchaseRewardType.None;
        }

    }
}
