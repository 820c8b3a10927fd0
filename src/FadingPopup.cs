using JellyTools;

/// <summary>
/// A legacy popup whose buttons are the only input taken while it's shown (its modals): set when it's enabled,
/// cleared when it closes or is destroyed.
/// </summary>
public class FadingPopup : Popup
{
    public UIButton CloseButton;

    protected virtual void OnEnable()
    {
        SetModals();
    }

    protected virtual void SetModals()
    {
        if (CloseButton != null && JellyServiceLocator.InputManager != null)
        {
            JellyServiceLocator.InputManager.SetModal(CloseButton.gameObject);
        }
    }

    public override void Close()
    {
        base.Close();
        ClearModals();
    }

    public virtual void OnDestroy()
    {
        ClearModals();
    }

    private void ClearModals()
    {
        if (JellyServiceLocator.GameplayContext != null && JellyServiceLocator.InputManager != null)
        {
            JellyServiceLocator.InputManager.ClearModal();
        }
    }
}
