/*
 * Response exposing a list of ChallengeInfo through a settable property rather than a public
 * field.
 */
using System.Collections.Generic;
using Web_Service.ServerObjects;
using Web_Service.ServerObjects.DataObjects;

namespace PirateKings.Assets.Scripts.Web_Service.ServerObjects.Responses
{
    public class GetChallengesResponse : BaseServerResponse
    {

        public List<ChallengeInfo> Challenges { get; set; }
    }
}
