// Stand-in for the Facebook SDK's Facebook.Unity.HttpMethod: the method of a Graph API call.
namespace Facebook.Unity
{
    public enum HttpMethod
    {
        GET,
        POST,
        DELETE
    }
}
