// Stand-in for Unity's UnityEngine.UI.Toggle: an on/off control; keeps its state.
namespace UnityEngine.UI
{
    public class Toggle : Selectable
    {
        public bool isOn { get; set; }
    }
}
