// Stand-in for LitJson's LitJson.JsonWriter: only named by the LitJson delegates in src/LitJson (ExporterFunc), which
// nothing calls, so it has no members.
namespace LitJson
{
    public class JsonWriter
    {
    }
}
