// Stand-in for Unity's UnityEngine.UI.Graphic: a UI element drawn on a RectTransform with a color and a material.
// Nothing is drawn; the values are kept.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        private Color _color = Color.white;

        public virtual Color color
        {
            get { return _color; }
            set { _color = value; }
        }

        public virtual Material material { get; set; }

        public bool raycastTarget { get; set; } = true;

        public RectTransform rectTransform
        {
            get { return GetComponent<RectTransform>(); }
        }

        public virtual void SetNativeSize()
        {
        }
    }
}
