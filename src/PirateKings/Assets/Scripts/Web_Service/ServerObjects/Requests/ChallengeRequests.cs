/*
 * Holds two requests: GetChallengesRequest carries only the base credentials, while
 * GetChallengeRequest adds one challenge id.
 */
using Assets.Scripts.Web_Service.ServerObjects.Requests;

namespace PirateKings.Assets.Scripts.Web_Service.ServerObjects.Requests
{
    public class GetChallengesRequest : BasePlayerRequest
    {
        public GetChallengesRequest(string secretKey, string sessionToken, string businessToken)
            : base(secretKey, sessionToken, businessToken)
        {
        }
    }

    public class GetChallengeRequest : BasePlayerRequest
    {
        /// <summary>
        /// The setter is private, so the id stays fixed once the constructor assigns it.
        /// </summary>
        public string ChallengeId {
            get;
            private set;
        }

        public GetChallengeRequest(string secretKey, string sessionToken, string businessToken, string challengeId)
            : base(secretKey, sessionToken, businessToken)
        {
            this.ChallengeId = challengeId;
        }
    }
}
