// Stand-in for TextMesh Pro's TMPro.TextMeshProUGUI: a text on a UI canvas (see TMP_Text).
namespace TMPro
{
    public class TextMeshProUGUI : TMP_Text
    {
    }
}
