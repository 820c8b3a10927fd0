using System.Collections.Generic;
using RSG;
using Web_Service.ServerObjects.DataObjects;

namespace PirateKings.Framework.Services
{
    /// <summary>
    /// Plays the prizes of a tournament or challenge flying into the player's balances (TournamentsFxManager).
    /// </summary>
    public interface ITournamentsFxManager
    {
        IPromise PlayClaimTournamentPrizeEffect(List<TournamentValuableGift> prizes);
    }
}
