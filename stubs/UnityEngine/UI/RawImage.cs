// Stand-in for Unity's UnityEngine.UI.RawImage: shows a Texture; keeps it.
namespace UnityEngine.UI
{
    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
    }
}
