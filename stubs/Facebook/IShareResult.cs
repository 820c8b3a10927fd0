// Stand-in for the Facebook SDK's Facebook.Unity.IShareResult: the result of a feed share.
namespace Facebook.Unity
{
    public interface IShareResult : IResult
    {
        string PostId { get; }
    }
}
