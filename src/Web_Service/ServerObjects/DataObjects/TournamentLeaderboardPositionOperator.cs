namespace Web_Service.ServerObjects.DataObjects
{
    /// <summary>
    /// How a prize's position values are compared (TournamentLeaderboardPositionPrize.PositionOperator).
    /// </summary>
    public enum TournamentLeaderboardPositionOperator
    {
        GreaterThanOrEqual
    }
}
