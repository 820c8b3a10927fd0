/*
 * Shows a watch-video popup as one step of the out-of-spins funnel, but only while videos are
 * available and the out-of-spins video cap has not been reached. If these preconditions fail, the
 * command is released at once. Otherwise it listens for a fully watched video, which ends the
 * command with Fail, and DismissCommandElements removes that listener.
 */
using JellyTools.Facebook.DataTypes.SdkCallResults;
using PirateKings.Framework.DataTypes;
using PirateKings.Framework.Services;
using PirateKings.Managers.IncentiveManager;
using PirateKings.Utilities;
using strange.extensions.command.impl;

public class WatchVideoPopupCommand : OutOfSpinsFunnelPopupCommand
{
	[Inject]
	public IPopupManager PopupManager { get; set; }

	[Inject]
	public IIncentiveManager IncentiveManager { get; set; }

	public override void Execute()
	{
		// The base command's Execute runs before the precondition check.
		base.Execute();

		bool preconditionsMet = CheckPreconditions();
		if(preconditionsMet)
		{
			SubscribeToVideoWatchedCompletely();
			ShowWatchVideoPopup();
		}
		else
		{
			Release();
		}
	}

	public override bool CheckPreconditions()
	{
		bool videosAreAvailable = IncentiveManager.IsVideosAvailable;
		bool outOfSpinsRvCapNotReached = !IncentiveManager.ReachedOutOfSpinsRVMaxCap;

		bool preconditionsMet = videosAreAvailable && outOfSpinsRvCapNotReached;

		return preconditionsMet;
	}

	private void OnVideoWatchedCompletely(int watchedVideosCount, IronSourcePlacement placement)
	{
		Fail();
	}

	private void ShowWatchVideoPopup()
	{		
		PopupManager.ShowPopup(PopupNamesType.WatchVideo);
	}


	public override void DismissCommandElements()
	{
		base.DismissCommandElements();

		UnsubscribeToVideoWatchedCompletely();
	}

	private void SubscribeToVideoWatchedCompletely()
	{
		IncentiveManager.VideoWatchedCompletely -= OnVideoWatchedCompletely;
		IncentiveManager.VideoWatchedCompletely += OnVideoWatchedCompletely;
	}

	private void UnsubscribeToVideoWatchedCompletely()
	{
		IncentiveManager.VideoWatchedCompletely -= OnVideoWatchedCompletely;
	}

}
