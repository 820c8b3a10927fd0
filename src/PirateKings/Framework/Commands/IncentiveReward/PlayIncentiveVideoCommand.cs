using JellyTools;
using PirateKings.Framework.DataTypes;
using PirateKings.Framework.Services;
using PirateKings.Framework.Signals.IncentiveReward;
using PirateKings.Managers.IncentiveManager;
using strange.extensions.command.impl;

namespace PirateKings.Framework.Commands.IncentiveReward
{
    /// <summary>
    /// Plays a rewarded video for a placement (free chest on the main screen or wheel screen, out of spins, double
    /// hit powerup) and waits for its outcome: watched completely, closed, or failed to show (no video). A double hit
    /// video reports its outcome on the gameplay event bus; a watched main screen video claims its free chest from the
    /// server and shows it in the chest popup.
    /// </summary>
    public class PlayIncentiveVideoCommand : Command
    {
        [Inject]
        public PlayIncentiveVideoSignal Signal { get; set; }

        [Inject]
        public IIncentiveManager IncentiveManager { get; set; }

        [Inject]
        public CKMClient CkmClient { get; set; }

        [Inject]
        public IPopupManager PopupManager { get; set; }

        private RewardedVideoPlacementType _placement;
        private bool _watchedCompletely;
        private bool _isDone;

        public override void Execute()
        {
            Retain();

            _placement = Signal.Placement;
            Debugger.Log(string.Format("PlayIncentiveVideoCommand: {0} from {1} (funnel step {2})", _placement, Signal.Trigger, Signal.OutOfSpinFunnelIndex));

            IncentiveManager.VideoWatchedCompletely += OnVideoWatchedCompletely;
            IncentiveManager.RewardedVideoClosed += OnVideoClosed;
            IncentiveManager.RewardedVideoShowFailEvent += OnVideoShowFailed;

            IncentiveManager.PlayRewardedVideo(_placement);
        }

        private void OnVideoWatchedCompletely(int watchedVideosCount, IronSourcePlacement placement)
        {
            _watchedCompletely = true;

            // The reward itself is granted by the server's video bonus claim for this placement
            if (_placement == RewardedVideoPlacementType.DoubleHitPowerupRV)
            {
                CkmClient.VideoBonusClaim(_placement, null, response =>
                    JellyServiceLocator.GameplayEventBus.ReportDoubleHitPowerupRvWatched(response.IsValid));
            }
        }

        private void OnVideoClosed(bool gotVideoCompletedCallback)
        {
            if (!gotVideoCompletedCallback && !_watchedCompletely && _placement == RewardedVideoPlacementType.DoubleHitPowerupRV)
            {
                JellyServiceLocator.GameplayEventBus.ReportDoubleHitPowerupRvWatched(false);
            }

            if ((gotVideoCompletedCallback || _watchedCompletely) && _placement == RewardedVideoPlacementType.MainscreenRV)
            {
                ClaimFreeChest();
                return;
            }

            Finish();
        }

        // The server grants the chest's prize; the chest popup plays it
        private void ClaimFreeChest()
        {
            CkmClient.VideoBonusClaim(_placement, null, response =>
            {
                if (response.IsValid)
                {
                    IncentiveManager.UpdateRemainingVideos(_placement, response.RemainingVideoBonuses);
                    PopupManager.ShowPopup(PopupNamesType.IncentiveChestPopup, new VideoBonusClaimResponseData(response));
                }

                Finish();
            });
        }

        private void OnVideoShowFailed(IronSourceError error)
        {
            if (_placement == RewardedVideoPlacementType.DoubleHitPowerupRV)
            {
                JellyServiceLocator.GameplayEventBus.ReportDoubleHitPowerupRvWatched(false);
            }

            Finish();
        }

        private void Finish()
        {
            if (_isDone)
            {
                return;
            }

            _isDone = true;
            IncentiveManager.VideoWatchedCompletely -= OnVideoWatchedCompletely;
            IncentiveManager.RewardedVideoClosed -= OnVideoClosed;
            IncentiveManager.RewardedVideoShowFailEvent -= OnVideoShowFailed;
            Release();
        }
    }
}
