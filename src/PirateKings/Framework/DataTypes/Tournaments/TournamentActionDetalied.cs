namespace PirateKings.Framework.DataTypes.Tournaments
{
    /// <summary>
    /// The action that earned tournament/challenge points (TournamentsUpdateData.DetailedAction).
    /// Values as in its twin ChallengeActionDetalied.
    /// </summary>
    public enum TournamentActionDetalied
    {
        AttackShield = 2,
        AttackDamage = 3
    }
}
