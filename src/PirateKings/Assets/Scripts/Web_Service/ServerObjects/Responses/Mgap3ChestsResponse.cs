/*
 * Response holding MgapStatus and ChestsRewards, with a ToString that extends the base dump.
 * ToString adds the status and, when rewards exist, the prize chest and each remaining reward,
 * using GetPrizeString for one reward and GetRemainingPrizesString to join a list of them.
 */
using System.Text;
using PirateKings.Assets.Scripts.Framework.DataTypes.MiniGames;
using Web_Service.ServerObjects;
using Web_Service.ServerObjects.DataObjects;
using System.Collections.Generic;

namespace PirateKings.Assets.Scripts.Web_Service.ServerObjects.Responses
{
	public class Mgap3ChestsResponse : BaseServerResponse
    {
        public MgapStatus                                       MgapStatus;
        public Mgap3ChestsRewardServerData                       ChestsRewards;


        /// <summary>
        /// Output is the base dump, a blank line, the heading and another blank line; the
        /// ChestsRewards heading is written even when ChestsRewards is null, and nothing then
        /// follows it.
        /// </summary>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append(base.ToString());
            sb.AppendLine(string.Empty);
            sb.AppendLine("MGAP3ChestsResponse:");
            sb.AppendLine(string.Empty);
            sb.AppendLine("MgapStatus=" + MgapStatus);

            sb.AppendLine("ChestsRewards:");
            if (ChestsRewards != null)
            {
                // The prize text starts right after the colon, so a first heading such as
                // Valuable: shares this line, and its trailing newline plus AppendLine leaves a
                // blank line.
                sb.AppendLine("PrizeChest:" + GetPrizeString(ChestsRewards.PrizeChest));
                sb.AppendLine("RemainingChestRewards:" + GetRemainingPrizesString(ChestsRewards.RemainingChestRewards));
            }

            return sb.ToString();
        }


        /// <summary>
        /// Sections print only for non-null parts, in the order valuable, cap powerup, regeneration
        /// powerup; a null chest, or one whose three parts are all null, gives an empty string.
        /// </summary>
        private string GetPrizeString(MiniGameAfterPurchaseChestRewardServerData prizeChest)
        {
            var sb = new StringBuilder();
            if (prizeChest == null)
                return sb.ToString();

            if (prizeChest.Valuable != null)
            {
                sb.AppendLine("Valuable:");
                sb.AppendLine("Type=" + prizeChest.Valuable.Type);
                sb.AppendLine("Amount=" + prizeChest.Valuable.Amount);
            }

            if (prizeChest.EnlargeCapPowerup != null)
            {
                sb.AppendLine("EnlargeCapPowerup:");
                sb.AppendLine("Cap=" + prizeChest.EnlargeCapPowerup.Cap);
                sb.AppendLine("PowerupName=" + prizeChest.EnlargeCapPowerup.PowerupName);
                sb.AppendLine("Description=" + prizeChest.EnlargeCapPowerup.Description);
                sb.AppendLine("RemainingSeconds=" + prizeChest.EnlargeCapPowerup.RemainingSeconds);
                sb.AppendLine("DurationInSeconds=" + prizeChest.EnlargeCapPowerup.DurationInSeconds);
            }

            if (prizeChest.RegenerationPowerup != null)
            {
                sb.AppendLine("RegenerationPowerup:");
                sb.AppendLine("SpinsToAdd=" + prizeChest.RegenerationPowerup.SpinsToAdd);
                sb.AppendLine("PowerupName=" + prizeChest.RegenerationPowerup.PowerupName);
                sb.AppendLine("Description=" + prizeChest.RegenerationPowerup.Description);
                sb.AppendLine("RemainingSeconds=" + prizeChest.RegenerationPowerup.RemainingSeconds);
                sb.AppendLine("DurationInSeconds=" + prizeChest.RegenerationPowerup.DurationInSeconds);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Null or empty lists give an empty string; otherwise the per-reward texts are joined with
        /// no separator, relying on each ending in a newline.
        /// </summary>
        private string GetRemainingPrizesString(List<MiniGameAfterPurchaseChestRewardServerData> rewards)
        {
            var sb = new StringBuilder();
            if (rewards == null || rewards.Count == 0)
                return sb.ToString();
            foreach (var item in rewards)
            {
                sb.Append(GetPrizeString(item));
            }
            return sb.ToString();
        }
	}
}
