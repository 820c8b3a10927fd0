// Stand-in for Unity's UnityEngine.UI.MaskableGraphic: a Graphic a mask can clip (nothing is clipped here).
namespace UnityEngine.UI
{
    public abstract class MaskableGraphic : Graphic
    {
    }
}
