// Stand-in for LitJson's LitJson.IJsonWrapper: only named by the LitJson delegate in src/LitJson (WrapperFactory),
// which nothing calls, so it has no members.
namespace LitJson
{
    public interface IJsonWrapper
    {
    }
}
