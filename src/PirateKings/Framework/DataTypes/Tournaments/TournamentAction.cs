namespace PirateKings.Framework.DataTypes.Tournaments
{
    /// <summary>
    /// An action that earns tournament points (TournamentDynamicData.TournamentActions).
    /// </summary>
    /// <remarks>No caller in src reads a member.</remarks>
    public class TournamentAction
    {
    }
}
