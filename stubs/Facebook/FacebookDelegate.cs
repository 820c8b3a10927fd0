// Stand-in for the Facebook SDK's Facebook.Unity.FacebookDelegate<T>: gets the result of an SDK call.
namespace Facebook.Unity
{
    public delegate void FacebookDelegate<T>(T result) where T : IResult;
}
