using UnityEngine;

/// <summary>
/// A button of the legacy (tk2d) GUI popups, such as the reset popup's "yes" button; the popups make it modal.
/// </summary>
public class UIButton : MonoBehaviour
{
}
