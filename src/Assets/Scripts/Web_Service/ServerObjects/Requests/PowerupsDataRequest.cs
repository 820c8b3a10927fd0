namespace Assets.Scripts.Web_Service.ServerObjects.Requests
{
    // Request class for returning the powerup data information in store.
    public class PowerupsDataRequest : BasePlayerRequest
    {
        /// <summary>
        /// Carries nothing beyond the three player keys from the base class.
        /// </summary>
        public PowerupsDataRequest(string secretKey, string sessionToken, string businessToken) : base(secretKey, sessionToken, businessToken)
        {
        }
    }
}
