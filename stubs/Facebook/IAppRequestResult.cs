// Stand-in for the Facebook SDK's Facebook.Unity.IAppRequestResult: the result of an app request (invite).
using System.Collections.Generic;

namespace Facebook.Unity
{
    public interface IAppRequestResult : IResult
    {
        string RequestID { get; }

        IEnumerable<string> To { get; }
    }
}
