using JellyTools;
using UnityEngine;

/// <summary>
/// The menu that drops from the top of the game screen, pinned open during an attack (the target's panel stays on
/// screen) and closed when the attack ends. Reports each open/close on the gameplay bus.
/// </summary>
public class TopMenu : JellySingleton<TopMenu, TopMenu>
{
    public GameObject MenuRoot;

    private bool _isOpen;

    public bool IsOpen
    {
        get { return _isOpen; }
    }

    /// <summary>
    /// The attack is over: the menu pinned open for it closes.
    /// </summary>
    public void UnpinTop()
    {
        SetOpen(false);
    }

    private void SetOpen(bool isOpen)
    {
        if (_isOpen == isOpen)
        {
            return;
        }

        _isOpen = isOpen;
        if (MenuRoot != null)
        {
            MenuRoot.SetActive(isOpen);
        }

        JellyServiceLocator.GameplayEventBus.ReportTopMenuOpenStateChange(isOpen);
    }
}
