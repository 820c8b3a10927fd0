/*
 * Opens the invite-maties popup when the view's button is clicked, reports the click to the
 * gameplay event bus, and logs an analytics event naming where the popup was opened from. The
 * handler is attached to the view's ButtonClicked in OnRegister and detached in OnRemove. The
 * source comes from the top wood bar's last content when that bar is open, otherwise from the last
 * opened popup. When neither gives a known source, nothing is logged, but the popup still opens.
 */
using strange.extensions.mediation.impl;
using PirateKings.Framework.Services;
using UnityEngine;
using PirateKings.Managers;
using JellyTools;
using PirateKings.Assets.Scripts.GUI.TopWoodBar;
using PirateKings.Framework.DataTypes;
using PirateKings.Assets.Scripts.Framework;
using PirateKings.Assets.Scripts.Framework.DataTypes;
using PirateKings.Managers.Gifting;
using PirateKings.Managers.Analytics;

public class AddMatiesMediator : Mediator
{
	[Inject]
    public AddMatiesView View { get; set; }

    [Inject]
    public IPopupManager PopupManager { get; set;}	

    public override void OnRegister ()
	{
		base.OnRegister();

        // Removing before adding means a repeated registration still leaves one handler, so one
        // click opens the popup once.
        View.ButtonClicked -= OnButtonClicked;
		View.ButtonClicked += OnButtonClicked;
	}

	public void OnButtonClicked ()
	{
		ShowInvitePopup();

		JellyServiceLocator.GameplayEventBus.ReportAddMatieClicked();
	}

	private void ShowInvitePopup ()
	{
		// The source is worked out from the state before the invite popup is shown.
		LogMatiesInviteScreenOpen();
        PopupManager.ShowPopup(PopupNamesType.InviteMaties);
	}

    private void LogMatiesInviteScreenOpen()
    {
        InviteMatiesSource source;

        var topWoodBar = JellyServiceLocator.TopWoodBar;

        // Example: with the bar open on Gifting the source is Gifting; with the bar open on any
        // other content type the method returns without logging, even if the fourth-shield popup
        // is also open.
        if (topWoodBar.IsOpen)
        {
            switch (topWoodBar.LastContentType)
            {
                case TopWoodBarContentType.Leaderboard:
                    source = InviteMatiesSource.Leaderboard;
                    break;
                case TopWoodBarContentType.Gifting:
                    source = InviteMatiesSource.Gifting;
                    break;
                case TopWoodBarContentType.Attack:
                    source = InviteMatiesSource.Attack;
                    break;
                default:
                    return;
            }
        }
        else if (PirateKings.Framework.Services.PopupManager.IsPopupOpened && PopupManager.LastOpenedPopup == PopupNamesType.SendFourthShield) 
        {
            // Reached only when the bar is closed, the static IsPopupOpened flag is set and the
            // last opened popup is SendFourthShield.
            source = InviteMatiesSource.FourthShield;
        }
        else
        {
            return;
        }

        AnalyticsManager.LogMatiesInviteScreenOpen(source);
    }

	public override void OnRemove ()
	{
		base.OnRemove();

		View.ButtonClicked -= OnButtonClicked;
	}
}
