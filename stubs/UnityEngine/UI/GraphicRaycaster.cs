// Stand-in for Unity's UnityEngine.UI.GraphicRaycaster: the canvas component that lets pointers hit its graphics;
// the game only turns it on and off.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class GraphicRaycaster : UIBehaviour
    {
    }
}
