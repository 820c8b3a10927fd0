/*
 * Push-setting request whose IsEnabled field is a string rather than a bool, so callers pass it as
 * text.
 */
namespace Assets.Scripts.Web_Service.ServerObjects.Requests
{
    internal class SetPushRequest : BasePlayerRequest
    {
        public string IsEnabled;

        public SetPushRequest(string secretKey, string sessionToken, string businessToken, string isEnabled)
            : base(secretKey, sessionToken, businessToken)
        {
            IsEnabled = isEnabled;
        }
    }
}
