/*
 * Defines a prize tier: a name, an operator with two values, and the gifts; ChallengeTierData
 * reads Value1 as its target score.
 */
namespace Web_Service.ServerObjects.DataObjects
{
    using System.Collections.Generic;

    public class TournamentLeaderboardPositionPrize
    {
        public string Name;
        public TournamentLeaderboardPositionOperator PositionOperator;
        public long PositionOperatorValue1;
        public long PositionOperatorValue2;
        public List<TournamentValuableGift> GiftValuablesAmount;
    }
}
