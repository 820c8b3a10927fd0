/*
 * Language request in which, unlike most requests here, the language argument comes before the
 * three credentials in the constructor.
 */
namespace Assets.Scripts.Web_Service.ServerObjects.Requests
{
    public class SetLanguageRequest : BasePlayerRequest
    {
        public string Language;

        public SetLanguageRequest(string language, string secretKey, string sessionToken, string businessToken)
            : base(secretKey, sessionToken, businessToken)
        {
            Language = language;
        }
    }
}
