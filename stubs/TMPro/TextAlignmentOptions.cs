// Stand-in for TextMesh Pro's TMPro.TextAlignmentOptions: how a text is aligned in its box.
namespace TMPro
{
    public enum TextAlignmentOptions
    {
        Left,
        Center,
        Right
    }
}
