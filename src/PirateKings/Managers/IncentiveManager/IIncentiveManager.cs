/*
 * Consumers call Initialize before playing, subscribe to the events to learn of availability
 * changes and video outcomes, and feed per-placement remaining counts from server data through
 * UpdateRemainingVideos to drive the two cap flags.
 */
using System;

namespace PirateKings.Managers.IncentiveManager
{
    /// <summary>
    /// Rewarded videos (incentives): whether one can be shown, the daily caps, playing one and its outcome.
    /// </summary>
    public interface IIncentiveManager
    {
        event Action<bool> IsVideosAvailableChanged;
        /// <summary>
        /// Carries a running count of completed videos together with the placement that the ad
        /// service reported.
        /// </summary>
        event Action<int, IronSourcePlacement> VideoWatchedCompletely;
        /// <summary>
        /// The flag tells listeners whether the video was watched to completion before it closed.
        /// </summary>
        event Action<bool> RewardedVideoClosed;
        event Action<IronSourceError> RewardedVideoShowFailEvent;

        bool IsVideosAvailable { get; }
        bool IsPlayingVideo { get; }
        bool WasVideoAvilableInSession { get; set; }
        bool ReachedMainscreenRVMaxCap { get; }
        bool ReachedOutOfSpinsRVMaxCap { get; }

        int VideosRequested { get; }
        int VideosAvailable { get; }
        int VideosCompleted { get; }

        void Initialize();
        void PlayRewardedVideo(RewardedVideoPlacementType placement);
        void UpdateRemainingVideos(RewardedVideoPlacementType placement, int remainingVideos);
        void ShowOfferWall(string placement);
        void ResetVideoAnalytics();
    }
}
