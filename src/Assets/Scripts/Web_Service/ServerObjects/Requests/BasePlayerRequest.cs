namespace Assets.Scripts.Web_Service.ServerObjects.Requests
{
    // This the base class of the requests which requires a player identification, because of the server API this is barely used because most of the requests
    // needs this three keys to get to work. Usually all the requests does not need inheritance from other base class but this, in the future we might have
    // another request type where the need of this three keys in awkward or unnecessary and then that new class may be the parent class of this.
    public class BasePlayerRequest
    {
        /// <summary>
        /// Every derived request passes the player keys through here, and there is no parameterless
        /// constructor.
        /// </summary>
        public BasePlayerRequest(string secretKey, string sessionToken, string businessToken)
        {
            this.secretKey = secretKey;
            this.sessionToken = sessionToken;
            this.businessToken = businessToken;
        }

        /// <summary>
        /// These names are lower camel case, unlike derived fields; renaming them changes the
        /// serialised key.
        /// </summary>
        public string secretKey { get; set; }

        public string sessionToken { get; set; }

        public string businessToken { get; set; }
    }
}
