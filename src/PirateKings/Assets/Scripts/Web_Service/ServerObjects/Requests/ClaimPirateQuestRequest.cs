/*
 * Request that names a quest id beside the base credentials; the private setter keeps the id fixed
 * after construction.
 */
namespace PirateKings.Assets.Scripts.Web_Service.ServerObjects.Requests
{
    using global::Assets.Scripts.Web_Service.ServerObjects.Requests;

    public class ClaimPirateQuestRequest : BasePlayerRequest
    {
        public string QuestId { get; private set; }

        public ClaimPirateQuestRequest(string secretKey, string sessionToken, string businessToken, string questId)
            : base(secretKey, sessionToken, businessToken)
        {
            this.QuestId = questId;
        }
    }
}
