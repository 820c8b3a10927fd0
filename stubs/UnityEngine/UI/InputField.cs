// Stand-in for Unity's UnityEngine.UI.InputField: an editable text; keeps the text and the validator typed
// characters go through.
namespace UnityEngine.UI
{
    public class InputField : Selectable
    {
        public delegate char OnValidateInput(string text, int charIndex, char addedChar);

        private string _text = "";

        public OnValidateInput onValidateInput { get; set; }

        public string text
        {
            get { return _text; }
            set { _text = value ?? ""; }
        }
    }
}
