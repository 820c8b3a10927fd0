// Stand-in for TextMesh Pro's TMPro.TextRenderFlags: whether the built geometry is rendered.
namespace TMPro
{
    public enum TextRenderFlags
    {
        DontRender,
        Render
    }
}
