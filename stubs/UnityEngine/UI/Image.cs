// Stand-in for Unity's UnityEngine.UI.Image: shows a Sprite; keeps the sprite and the draw type.
namespace UnityEngine.UI
{
    public class Image : MaskableGraphic
    {
        public enum Type
        {
            Simple,
            Sliced,
            Tiled,
            Filled
        }

        public Sprite sprite { get; set; }

        public Type type { get; set; }

        // Sizes the element to the sprite's own pixel size.
        public override void SetNativeSize()
        {
            if (sprite == null)
                return;
            rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
        }
    }
}
