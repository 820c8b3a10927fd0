/*
 * Response exposing a list of TournamentInfo through a settable property; the list stays null if
 * it is never set.
 */
using System.Collections.Generic;
using Web_Service.ServerObjects;
using Web_Service.ServerObjects.DataObjects;

namespace PirateKings.Assets.Scripts.Web_Service.ServerObjects.Responses
{
    public class GetTournamentsResponse : BaseServerResponse
    {
        public List<TournamentInfo> Tournaments { get; set; }
    }
}
