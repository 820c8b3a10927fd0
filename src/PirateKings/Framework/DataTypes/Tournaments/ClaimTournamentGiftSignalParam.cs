namespace PirateKings.Framework.DataTypes.Tournaments
{
    // Payload of ClaimTournamentPrizesSignal; no caller in src reads or fills a member of it.
    public class ClaimTournamentGiftSignalParam
    {
    }
}
