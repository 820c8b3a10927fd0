/*
 * Runs one step of the out-of-spins popup funnel: when the player is not logged in to Facebook it
 * shows the connect popup, and otherwise it releases at once. A connect click ends the command
 * through Fail, while closing the popup goes through the base class to Release.
 */
using PirateKings.Framework.DataTypes;
using RSG;
using JellyTools;

public class FacebookConnectPopupCommand : OutOfSpinsFunnelPopupCommand
{
    [Inject]
    public GUIManager GuiManager { get; set; }

    public FacebookConnectPopupCommand()
    {

    }

    public override void Execute()
    {
        base.Execute();

        bool preconditions = CheckPreconditions();
        if (preconditions)
        {
            SubscribeToFacebookConnectClicked();

            GuiManager.ShowFacebookConnectPopup(FacebookConnect.ConnectPopupType.Connect, PopupTrigger.OutOfSpins);
        }
        else
        {
            Release();
        }
    }

    public override bool CheckPreconditions()
    {   
        return !JellyTools.JellyServiceLocator.PirateKingsFacebook.IsLoggedIn;
    }

    private void OnFacebookConnectClicked()
    {
        Fail();
    }

    public override void DismissCommandElements()
    {
        // Removes this class's connect handler before the base removes the close handler, so
        // neither handler can fire on a dismissed command.
        UnsubscribeToFacebookConnectClicked();
        base.DismissCommandElements();
    }

    private void SubscribeToFacebookConnectClicked()
    {
        JellyTools.JellyServiceLocator.GameplayEventBus.FacebookConnectClicked -= OnFacebookConnectClicked;
        JellyTools.JellyServiceLocator.GameplayEventBus.FacebookConnectClicked += OnFacebookConnectClicked;
    }

    private void UnsubscribeToFacebookConnectClicked()
    {
        JellyTools.JellyServiceLocator.GameplayEventBus.FacebookConnectClicked -= OnFacebookConnectClicked;
    }
}
