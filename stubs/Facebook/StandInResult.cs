// Part of the Facebook SDK stand-in (not an SDK type callers name): the result every call gets, either cancelled
// (a login) or an error.
using System.Collections.Generic;

namespace Facebook.Unity
{
    internal class StandInResult : ILoginResult, IGraphResult, IAppRequestResult, IShareResult
    {
        public StandInResult(bool cancelled, string error)
        {
            Cancelled = cancelled;
            Error = error;
            ResultDictionary = new Dictionary<string, object>();
            RawResult = cancelled ? "{\"cancelled\":true}" : "{\"error\":\"" + error + "\"}";
            To = new string[0];
        }

        public string Error { get; private set; }
        public IDictionary<string, object> ResultDictionary { get; private set; }
        public string RawResult { get; private set; }
        public bool Cancelled { get; private set; }
        public AccessToken AccessToken { get { return null; } }
        public string RequestID { get { return null; } }
        public IEnumerable<string> To { get; private set; }
        public string PostId { get { return null; } }
    }
}
