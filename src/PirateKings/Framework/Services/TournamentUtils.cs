using Web_Service.ServerObjects.DataObjects;

namespace PirateKings.Framework.Services
{
    /// <summary>
    /// Tournament and challenge prize tiers.
    /// </summary>
    public static class TournamentUtils
    {
        /// <summary>
        /// Whether a score reaches a prize tier, by the tier's position operator.
        /// </summary>
        public static bool IsPlayerInTier(long playerScore, TournamentLeaderboardPositionPrize tier)
        {
            switch (tier.PositionOperator)
            {
                case TournamentLeaderboardPositionOperator.GreaterThanOrEqual:
                    return playerScore >= tier.PositionOperatorValue1;
                default:
                    return false;
            }
        }
    }
}
