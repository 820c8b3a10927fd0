// Stand-in for Unity's UnityEngine.UI.InputField: an editable text; keeps the text and the validator typed
// characters go through, and tells its change.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class InputField : Selectable
    {
        public delegate char OnValidateInput(string text, int charIndex, char addedChar);

        [System.Serializable]
        public class OnChangeEvent : UnityEvent<string>
        {
        }

        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();

        private string _text = "";

        public OnValidateInput onValidateInput { get; set; }

        public string text
        {
            get { return _text; }
            set { _text = value ?? ""; }
        }
    }
}
