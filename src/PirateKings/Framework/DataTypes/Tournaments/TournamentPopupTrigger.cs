namespace PirateKings.Framework.DataTypes.Tournaments
{
    // No caller in src names a value: the tournament popup is opened through the missing ShowTournamentPopupCommand.
    public enum TournamentPopupTrigger
    {
    }
}
