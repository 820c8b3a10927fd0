// Stand-in for Unity's UnityEngine.UI.Text: a UI label; keeps its string.
namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        private string _text = "";

        public virtual string text
        {
            get { return _text; }
            set { _text = value ?? ""; }
        }
    }
}
