/*
 * Request object built on BasePlayerRequest: the constructor passes the three tokens to the base
 * and stores the retry count, the placement and an optional funnel step index.
 */
namespace Assets.Scripts.Web_Service.ServerObjects.Requests
{
    internal class VideoBonusClaimRequest : BasePlayerRequest
    {
        /// <summary>
        /// Omitting the last argument leaves OutOfSpinsFunnelStepIndex null.
        /// </summary>
        public VideoBonusClaimRequest(string secretKey, string sessionToken, string businessToken, int retryCount, RewardedVideoPlacementType placementType, int? OutOfSpinFunnelIndex = null) : base(secretKey,sessionToken,businessToken)
        {
            RetryCount = retryCount;
            PlacementType = placementType;
            OutOfSpinsFunnelStepIndex = OutOfSpinFunnelIndex;
        }

        public int RetryCount { get; set; }
        public int? OutOfSpinsFunnelStepIndex { get; set; }
        public RewardedVideoPlacementType PlacementType { get; set; }
    }

}
