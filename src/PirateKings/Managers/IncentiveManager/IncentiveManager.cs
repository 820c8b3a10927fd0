/*
 * Turns the ad service's static rewarded-video events into instance events. Initialize subscribes
 * once, PlayRewardedVideo records the placement and clears the completion flag, the rewarded
 * callback sets that flag, and the closed callback passes it on, so the expected order is play,
 * then possibly rewarded, then closed. Availability is cached from change callbacks and also
 * queried live, cap state comes only from UpdateRemainingVideos, and the analytics counters grow
 * until ResetVideoAnalytics clears them.
 */
using System;
using JellyTools;
using JellyTools.Extensions;

namespace PirateKings.Managers.IncentiveManager
{
    /// <summary>
    /// Rewarded videos through the IronSource ad service: follows the service's availability, plays a video for a
    /// placement and reports its outcome (watched completely, closed, failed to show). Keeps the videos left today
    /// for each placement (from the server's video bonus claims) and the session's analytics counters.
    /// </summary>
    public class IncentiveManager : IIncentiveManager
    {
        #region Members

        /// <summary>
        /// Guards Initialize so the handlers are added only once; a second subscription would make
        /// every event fire twice.
        /// </summary>
        private bool _isInitialized;
        private bool _isVideosAvailable;
        /// <summary>
        /// Cleared on each play and set by the rewarded callback; the closed event hands it to
        /// listeners so they know whether to grant the reward.
        /// </summary>
        private bool _gotVideoCompletedCallback;
        /// <summary>
        /// Unlike VideosCompleted this is never reset, so it counts every completed video since
        /// this instance was created.
        /// </summary>
        private int _watchedVideosCount;
        /// <summary>
        /// Only exactly zero reads as capped, so these stay uncapped until UpdateRemainingVideos
        /// sets them.
        /// </summary>
        private int _remainingMainscreenVideos = -1;
        private int _remainingOutOfSpinsVideos = -1;
        private RewardedVideoPlacementType _currentPlacement;

        #endregion

        #region Events

        public event Action<bool> IsVideosAvailableChanged;
        public event Action<int, IronSourcePlacement> VideoWatchedCompletely;
        public event Action<bool> RewardedVideoClosed;
        public event Action<IronSourceError> RewardedVideoShowFailEvent;

        #endregion

        #region Properties

        public bool IsVideosAvailable
        {
            get { return _isVideosAvailable || IronSource.Agent.isRewardedVideoAvailable(); }
        }

        public bool IsPlayingVideo { get; private set; }

        public bool WasVideoAvilableInSession { get; set; }

        // -1 means the server has not told yet how many videos are left today
        public bool ReachedMainscreenRVMaxCap
        {
            get { return _remainingMainscreenVideos == 0; }
        }

        public bool ReachedOutOfSpinsRVMaxCap
        {
            get { return _remainingOutOfSpinsVideos == 0; }
        }

        public int VideosRequested { get; private set; }
        public int VideosAvailable { get; private set; }
        public int VideosCompleted { get; private set; }

        #endregion

        #region Public

        public void Initialize()
        {
            if (_isInitialized)
            {
                return;
            }

            _isInitialized = true;

            IronSourceEvents.onRewardedVideoAvailabilityChangedEvent += OnVideoAvailabilityChanged;
            IronSourceEvents.onRewardedVideoAdOpenedEvent += OnVideoOpened;
            IronSourceEvents.onRewardedVideoAdRewardedEvent += OnVideoRewarded;
            IronSourceEvents.onRewardedVideoAdClosedEvent += OnVideoClosed;
            IronSourceEvents.onRewardedVideoAdShowFailedEvent += OnVideoShowFailed;

            // Seeds the cache because OnVideoAvailabilityChanged only acts on changes; without
            // this the cache would start false even when a video is ready.
            _isVideosAvailable = IronSource.Agent.isRewardedVideoAvailable();
            Debugger.Log("IncentiveManager initialized, videos available: " + _isVideosAvailable);
        }

        public void PlayRewardedVideo(RewardedVideoPlacementType placement)
        {
            // Counted before the availability check, so VideosRequested minus VideosAvailable
            // gives the requests made with no video ready; three requests with two ready gives
            // one.
            VideosRequested++;
            _currentPlacement = placement;
            _gotVideoCompletedCallback = false;

            if (IsVideosAvailable)
            {
                VideosAvailable++;
                WasVideoAvilableInSession = true;
            }

            Debugger.Log("IncentiveManager play rewarded video: " + placement);
            // Set before the show call, so it is true even if showing then fails;
            // OnVideoShowFailed clears it again.
            IsPlayingVideo = true;
            // The enum value's name is sent as the placement name, so renaming a value changes the
            // placement the ad service sees.
            IronSource.Agent.showRewardedVideo(placement.ToString());
        }

        public void UpdateRemainingVideos(RewardedVideoPlacementType placement, int remainingVideos)
        {
            // Placements other than the two capped ones store nothing, but the event bus is still
            // notified.
            switch (placement)
            {
                case RewardedVideoPlacementType.MainscreenRV:
                    _remainingMainscreenVideos = remainingVideos;
                    break;
                case RewardedVideoPlacementType.OutOfSpinsRV:
                    _remainingOutOfSpinsVideos = remainingVideos;
                    break;
            }

            JellyServiceLocator.GameplayEventBus.ReportUpdateRemaningVideosToday();
        }

        public void ShowOfferWall(string placement)
        {
            Debugger.Log("IncentiveManager offer wall requested from " + placement + ": the ad service has none");
        }

        public void ResetVideoAnalytics()
        {
            VideosRequested = 0;
            VideosAvailable = 0;
            VideosCompleted = 0;
        }

        #endregion

        #region Ad service callbacks

        private void OnVideoAvailabilityChanged(bool isAvailable)
        {
            // Repeated reports of the same state are dropped, so listeners only hear real changes.
            if (_isVideosAvailable == isAvailable)
            {
                return;
            }

            _isVideosAvailable = isAvailable;
            if (isAvailable)
            {
                WasVideoAvilableInSession = true;
            }

            IsVideosAvailableChanged.SafeInvoke(isAvailable);
        }

        private void OnVideoOpened()
        {
            IsPlayingVideo = true;
        }

        private void OnVideoRewarded(IronSourcePlacement placement)
        {
            _gotVideoCompletedCallback = true;
            _watchedVideosCount++;
            VideosCompleted++;
            VideoWatchedCompletely.SafeInvoke(_watchedVideosCount, placement);
        }

        private void OnVideoClosed()
        {
            IsPlayingVideo = false;
            // If no rewarded callback came since the last play, this passes false.
            RewardedVideoClosed.SafeInvoke(_gotVideoCompletedCallback);
        }

        private void OnVideoShowFailed(IronSourceError error)
        {
            IsPlayingVideo = false;
            Debugger.Log("IncentiveManager rewarded video (" + _currentPlacement + ") failed to show: " + error);
            RewardedVideoShowFailEvent.SafeInvoke(error);
        }

        #endregion
    }
}
