using JellyTools;
using UnityEngine;

/// <summary>
/// The menu that drops from the top of the game screen. It can be pinned open (during an attack the target's
/// panel stays on screen) and is unpinned and closed when the action ends. Reports each open/close on the gameplay bus.
/// </summary>
public class TopMenu : JellySingleton<TopMenu, TopMenu>
{
    public GameObject MenuRoot;

    private bool _isOpen;
    private bool _isPinned;

    public bool IsOpen
    {
        get { return _isOpen; }
    }

    public bool IsPinned
    {
        get { return _isPinned; }
    }

    public void Open()
    {
        SetOpen(true);
    }

    public void Close()
    {
        if (_isPinned)
        {
            return;
        }

        SetOpen(false);
    }

    /// <summary>
    /// Opens the menu and keeps it open until UnpinTop.
    /// </summary>
    public void PinTop()
    {
        _isPinned = true;
        SetOpen(true);
    }

    public void UnpinTop()
    {
        if (!_isPinned)
        {
            return;
        }

        _isPinned = false;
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
