/*
 * Client copy of a valuable gift, holding its type and amount read from the server object at
 * construction.
 */
using Web_Service.ServerObjects.DataObjects;

namespace PirateKings.Framework.DataTypes.MiniGames
{
    public class MgapValuableGift
    {
        public MgapValuableType Type;
        public long Amount;

        public MgapValuableGift(MiniGameAfterPurchaseValuable valuable)
        {
            Type = valuable.Type;
            Amount = valuable.Amount;
        }
    }
}
