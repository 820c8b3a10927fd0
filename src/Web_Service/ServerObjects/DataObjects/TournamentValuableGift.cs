/*
 * Pairs a valuable type with a long amount.
 */
namespace Web_Service.ServerObjects.DataObjects
{
    public class TournamentValuableGift
    {
        public long Amount;
        public GiftValuableType Valuable;
    }
}
