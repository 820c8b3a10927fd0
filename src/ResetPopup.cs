/*
 * Fading popup whose modal input set is just the close and Yes buttons; OnDestroy only defers to
 * the base.
 */
using JellyTools;

public class ResetPopup : FadingPopup
{
    public UIButton YesButton;

    protected override void SetModals()
    {
        JellyServiceLocator.InputManager.SetModal(new[] { CloseButton.gameObject, YesButton.gameObject });
    }

    public override void OnDestroy()
    {
	    base.OnDestroy();
    }
}
