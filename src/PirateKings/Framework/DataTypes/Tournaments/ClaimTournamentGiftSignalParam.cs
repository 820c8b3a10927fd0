using System.Collections.Generic;
using Web_Service.ServerObjects.DataObjects;

namespace PirateKings.Framework.DataTypes.Tournaments
{
    // Payload of ClaimTournamentPrizesSignal: the ended tournament and the prizes its popup showed.
    public class ClaimTournamentGiftSignalParam
    {
        public string TournamentId;
        public List<TournamentValuableGift> Prizes;
    }
}
