/*
 * Shows the invite-friends popup as one out-of-spins funnel step when the player is logged in to
 * Facebook and invites look available, and otherwise releases. It listens for the event that the
 * full invite popup was shown. If that event fired, closing the popup ends the command with Fail;
 * if not, closing ends it with Release.
 */
using PirateKings.Framework.DataTypes;
using RSG;
using JellyTools;

public class InviteFriendPopupCommand : OutOfSpinsFunnelPopupCommand
{
    [Inject]
    public GUIManager GuiManager { get; set; }

    [Inject]
    public InvitePopup InvitePopup { get; set; }

    /// <summary>
    /// Set by the event handler and read when the popup is closed; nothing in this class clears it.
    /// </summary>
    private bool _wasFacebookInviteFullPopupShown;

    public InviteFriendPopupCommand()
    {

    }

    public override void Execute()
    {
        base.Execute();

        // Subscribed before the precondition check; when the check fails, Release later
        // unsubscribes through DismissCommandElements.
        SubscribeFacebookInviteFullPopupShown();

        if (CheckPreconditions())
        {
            CoroutineService.StartCoroutine(InvitePopup.Show(AnalyticsManager.ExtraData.OutOfSpinsPopup, true, PopupTrigger.OutOfSpins));
        }
        else
        {
            Release();
        }
    }

    public override bool CheckPreconditions()
    {
        PirateKings.Facebook.IPirateKingsFacebook facebook = JellyTools.JellyServiceLocator.PirateKingsFacebook;

        if (!facebook.IsLoggedIn)
        {
            return false;
        }
        if (!facebook.IsFriendsPermissionGranted)
        {
            return true; // case permit needs to be sent, no data available currently, assume invites is available
        }

        // Needs at least two invitable friends: an amount of 1 gives false, and 2 gives true.
        bool hasAvailableInvites = facebook.InvitableFriendsAmount > 1;
        return !InvitePopup.DidInviteAll && hasAvailableInvites;
    }

    public override void OnPopupClosedClicked()
    {
        if (_wasFacebookInviteFullPopupShown)
        {
            Fail();
        }
        else
        {
            Release();
        }
    }

    private void FacebookInviteFullPopupShown()
    {
        _wasFacebookInviteFullPopupShown = true;
    }

    public override void DismissCommandElements()
    {
        base.DismissCommandElements();
        UnsubscribeFacebookInviteFullPopupShown();
    }

    private void SubscribeFacebookInviteFullPopupShown()
    {
        JellyTools.JellyServiceLocator.GameplayEventBus.FacebookInviteFullPopupShown -= FacebookInviteFullPopupShown;
        JellyTools.JellyServiceLocator.GameplayEventBus.FacebookInviteFullPopupShown += FacebookInviteFullPopupShown;
    }

    private void UnsubscribeFacebookInviteFullPopupShown()
    {
        JellyTools.JellyServiceLocator.GameplayEventBus.FacebookInviteFullPopupShown -= FacebookInviteFullPopupShown;
    }
}
