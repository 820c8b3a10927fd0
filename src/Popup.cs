using System.Collections;
using JellyTools;
using PirateKings.Input;
using UnityEngine;

/// <summary>
/// Base of the legacy popups: shown for a time (or until closed), optionally locking the rest of the input, and
/// closed by the Android back key while open.
/// </summary>
public class Popup : MonoBehaviour
{
    private InputLockObject _inputLock;
    private AndroidInputManager _androidInput;
    private int _showId;

    public bool IsOpen { get; private set; }

    protected virtual void Awake()
    {
    }

    /// <summary>
    /// Shows the popup; with disableInput, only the UI takes input while it's open; with a positive showTime it
    /// closes itself after that many seconds.
    /// </summary>
    public IEnumerator Show(bool disableInput = false, float showTime = -1f)
    {
        int showId = ++_showId;
        IsOpen = true;
        gameObject.SetActive(true);

        if (disableInput && _inputLock == null && JellyServiceLocator.InputManager != null)
        {
            _inputLock = JellyServiceLocator.InputManager.LockInput(new InputLockRequest(InputMode.UGuiOnly, name, "Popup shown"));
        }

        _androidInput = JellyServiceLocator.AndroidInput;
        if (_androidInput != null)
        {
            _androidInput.OnClosePopup -= GotCloseEvent;
            _androidInput.OnClosePopup += GotCloseEvent;
        }

        if (showTime > 0f)
        {
            yield return new WaitForSeconds(showTime);
            if (IsOpen && showId == _showId)
            {
                Close();
            }
        }
    }

    /// <summary>
    /// Android back key while open: closes the popup.
    /// </summary>
    protected virtual bool GotCloseEvent()
    {
        if (!IsOpen)
        {
            return false;
        }

        Close();
        return true;
    }

    public virtual void Close()
    {
        if (!IsOpen)
        {
            return;
        }

        IsOpen = false;

        if (_androidInput != null)
        {
            _androidInput.OnClosePopup -= GotCloseEvent;
            _androidInput = null;
        }

        if (_inputLock != null && JellyServiceLocator.InputManager != null)
        {
            JellyServiceLocator.InputManager.UnlockInput(_inputLock);
            _inputLock = null;
        }
    }
}
