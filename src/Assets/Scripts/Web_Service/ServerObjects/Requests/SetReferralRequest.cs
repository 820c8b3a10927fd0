namespace Assets.Scripts.Web_Service.ServerObjects.Requests
{
    // GA referrer parameter
    internal class SetReferralRequest : BasePlayerRequest
    {
        // GA innocuous values [organic, search] are detected on server side as well
        public string Referral;
        // [0231] appsflyer deep link sent from server
        public string DeepLink;
        // [0232] appsflyer sub publisher sent from client
        public string SubPublisher;

        /// <summary>
        /// A free string, not LoginRequest.PlatformType as in other requests, so it is not tied to
        /// those numbers.
        /// </summary>
        public string Platform;

        /// <summary>
        /// Four strings follow the keys, so the compiler cannot catch a swapped argument.
        /// </summary>
        public SetReferralRequest(string secretKey, string sessionToken, string businessToken, string referral, string deepLink, string subPublisher, string platform)
            : base(secretKey, sessionToken, businessToken)
        {
            this.Referral = referral;
            this.Platform = platform;
            // DEV-38156:Appsflyer DeepLink Sharing issue -> need to add state dp and subpublisher to a players data
            this.DeepLink = deepLink;
            this.SubPublisher = subPublisher;
        }
    }
}
