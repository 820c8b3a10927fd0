/*
 * Promo popup list request that carries days since last login, game version and platform; all
 * three have private setters and are fixed at construction.
 */
namespace PirateKings.Assets.Scripts.Web_Service.ServerObjects.Requests
{
    using global::Assets.Scripts.Web_Service.ServerObjects.Requests;

    public class GetPromoPopupsListRequest : BasePlayerRequest
    {
        public int DaysSinceLastLogin { get; private set; }
        public int GameVersion { get; private set; }
        public LoginRequest.PlatformType ClientPlatform { get; private set; }

        /// <summary>
        /// The platform argument is stored as ClientPlatform, and all three values come before the
        /// credentials in the argument list.
        /// </summary>
        public GetPromoPopupsListRequest(int daysSinceLastLogin, int gameVersion, LoginRequest.PlatformType platform, string secretKey, string sessionToken, string businessToken)
            : base(secretKey, sessionToken, businessToken)
        {
            this.DaysSinceLastLogin = daysSinceLastLogin;
            this.GameVersion = gameVersion;
            this.ClientPlatform = platform;
        }
    }
}
