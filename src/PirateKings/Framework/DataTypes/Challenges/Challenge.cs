/*
 * Tracks one challenge's countdown, claim status and player score, built from a server
 * ChallengeInfo, and reports changes through events. The constructor derives the starting state
 * from remaining seconds and the claim flag. While Running, UpdateRunningChallenge is hooked to
 * the shared coroutine service's per-second tick; it counts down and switches to
 * FinishedNotClaimed at zero. SyncTimer overwrites the countdown from outside, and
 * SetToClaimedState moves the challenge to FinishedAndClaimed. ConsumeScore advances
 * PreviousPlayerScore so callers can measure the points gained since their last call.
 */
using System;
using JellyTools;
using JellyTools.Extensions;
using Web_Service.ServerObjects.DataObjects;

namespace PirateKings.Framework.DataTypes.Challenges
{
    public class Challenge : IDisposable
    {
        /// <summary>
        /// Backing field for State. It starts at the enum default, so the first SetIntoState counts
        /// as a change whenever the computed state differs from that default.
        /// </summary>
        private ChallengeStateType _state;

        private long _currentPlayerScore;

        public Challenge(ChallengeInfo challengeInfo)
        {
            ChallengeDynamicData challengeDynamicData = challengeInfo.ChallengeDynamicData;

            Id = challengeInfo.ChallengeId;
            Name = challengeInfo.ChallengeName;
            // Negative server scores are clamped to 0. Current and previous start equal, so
            // nothing is unconsumed at first. No handler can be attached during construction, so
            // the change events raised here reach no subscriber.
            CurrentPlayerScore = Math.Max(0, challengeInfo.PlayerScore);
            PreviousPlayerScore = Math.Max(0, challengeInfo.PlayerScore);

            // Without dynamic data, the bundle id stays null, the version stays 0 and both types
            // keep their enum defaults.
            if (challengeDynamicData != null)
            {
                AssetBundleId = challengeDynamicData.AssetBundleId;
                AssetBundleVersion = challengeDynamicData.AssetBundleVersion;
                ChallengeType = challengeDynamicData.ChallengeType;
                RedirectActionType = challengeDynamicData.ChallengeRedirectAction;
            }

            ShowTimerRemainingSeconds = challengeInfo.ShowTimerBeforeChallengeEndedInSec;
            IsClaimed = challengeInfo.IsChallengeClaimed;
            RemainingSeconds = challengeInfo.RemaningTimeInSec;

            // Example: RemainingSeconds 0 and not claimed gives FinishedNotClaimed; 0 and claimed
            // gives FinishedAndClaimed; 30 gives Running.
            ChallengeStateType currentState = GetInitialChallengeState(RemainingSeconds, IsClaimed);
            SetIntoState(currentState);
        }

        public event Action<double> TimerUpdate;
        public event Action<Challenge, ChallengeStateType, ChallengeStateType> StateChanged;
        public event Action<Challenge> Finished;
        public event Action<Challenge> Claimed;
        public event Action<long, long> PlayerScoreChanged;

        public void Dispose()
        {
            TimerUpdate = null;
            StateChanged = null;
            Finished = null;
            Claimed = null;
            PlayerScoreChanged = null;
        }

        /// <summary>
        /// State is assigned first, which raises StateChanged, and then the tick handler is always
        /// removed before any re-add. This removal means entering Running again never subscribes
        /// the handler twice.
        /// </summary>
        private void SetIntoState(ChallengeStateType currentState)
        {
            var coroutineService = JellyServiceLocator.CoroutineService;

            State = currentState;
            coroutineService.EachSecond -= UpdateRunningChallenge;

            switch (currentState)
            {
                case ChallengeStateType.Running:
                    coroutineService.EachSecond += UpdateRunningChallenge;
                    break;
                case ChallengeStateType.FinishedNotClaimed:
                    // The finished states drop every TimerUpdate listener, so no countdown updates
                    // reach old listeners after the end. Finished is raised after the trace entry
                    // is written.
                    TimerUpdate = null;
                    coroutineService.EachSecond -= UpdateRunningChallenge;

                    TraceLogChallengeEnded();

                    Finished.SafeInvoke(this);
                    break;
                case ChallengeStateType.FinishedAndClaimed:
                    TimerUpdate = null;
                    coroutineService.EachSecond -= UpdateRunningChallenge;

                    Claimed.SafeInvoke(this);
                    break;
                default:
                    // This branch is reached for None or any unlisted state. The tick handler
                    // stays detached because of the removal above.
                    Debugger.Log("Challenge " + Id + " has been set to invalid state", Debugger.LogLevelType.Log);
                    break;
            }
        }

        /// <summary>
        /// Runs once per second while the challenge is Running. Example: RemainingSeconds 1 becomes
        /// 0, TimerUpdate(0) fires, then the switch to FinishedNotClaimed detaches this handler.
        /// </summary>
        private void UpdateRunningChallenge()
        {
            const long minValue = 0;

            // The pre-decrement writes the property, then Max clamps the result. Starting from 0,
            // the value goes to -1 and is written back as 0.
            RemainingSeconds = Math.Max(minValue, --RemainingSeconds);
            TimerUpdate.SafeInvoke(RemainingSeconds);

            if (RemainingSeconds <= 0)
            {
                SetIntoState(ChallengeStateType.FinishedNotClaimed);
            }
        }

        /// <summary>
        /// A negative input is clamped to 0. A zero value ends a challenge that is not yet
        /// finished. A positive value never restarts a finished challenge, because nothing here
        /// moves the state back to Running.
        /// </summary>
        public void SyncTimer(long remainingSeconds)
        {
            RemainingSeconds = Math.Max(0L, remainingSeconds);
            TimerUpdate.SafeInvoke(RemainingSeconds);

            if (RemainingSeconds <= 0 && State != ChallengeStateType.FinishedNotClaimed && State != ChallengeStateType.FinishedAndClaimed)
            {
                SetIntoState(ChallengeStateType.FinishedNotClaimed);
            }
        }

        /// <summary>
        /// The claim flag matters only when time is up; a positive remaining time yields Running
        /// even if the challenge is claimed.
        /// </summary>
        private ChallengeStateType GetInitialChallengeState(long remainingSeconds, bool isClaimed)
        {
            bool challengeIsNotRunning = remainingSeconds <= 0;
            if (challengeIsNotRunning && !isClaimed)
            {
                return ChallengeStateType.FinishedNotClaimed;
            }

            if (challengeIsNotRunning && isClaimed)
            {
                return ChallengeStateType.FinishedAndClaimed;
            }

            if (remainingSeconds > 0)
            {
                return ChallengeStateType.Running;
            }

            return ChallengeStateType.None;
        }

        /// <summary>
        /// A second call does nothing, so this path raises Claimed at most once. It also does
        /// nothing if the server already reported the challenge as claimed.
        /// </summary>
        public void SetToClaimedState()
        {
            if (IsClaimed == false)
            {
                IsClaimed = true;
                SetIntoState(ChallengeStateType.FinishedAndClaimed);
            }
        }

        /// <summary>
        /// Raises PlayerScoreChanged(old, new) only when the value differs. Unlike the constructor,
        /// this path does not clamp negative scores.
        /// </summary>
        public void SetPlayerScore(long newScore)
        {
            CurrentPlayerScore = newScore;
        }

        public void SetPlayerTierIndex(int tierIndex)
        {
            CurrentTierIndex = tierIndex;
        }

        // Calling this function will mark the current points as consumed (and thus not counted anymore).
        // Returns the amount of points newly consumed.
        public long ConsumeScore()
        {
            // Example: previous 100 and current 150 returns 50, and previous becomes 150. If the
            // score fell below previous, the result is negative, unlike UnconsumedPointsAmount,
            // which clamps at zero.
            long amountOfUnconsumedPoints = CurrentPlayerScore - PreviousPlayerScore;
            PreviousPlayerScore = CurrentPlayerScore;
            return amountOfUnconsumedPoints;
        }

        #region Private methods

        private void TraceLogChallengeEnded()
        {
            string message = string.Format("Challenge {0} has ended.", Id);

            // The entry is written under the "Main" category.
            JellyServiceLocator.TraceLogManager.WriteEntry(message, "Main");
        }

        #endregion

        #region Public properties

        public ChallengeStateType State
        {
            get { return _state; }
            // The setter ignores equal values, so StateChanged(challenge, previous, new) fires
            // only on a real transition.
            set
            {
                if (value == _state)
                {
                    return;
                }

                ChallengeStateType previousState = _state;
                _state = value;

                StateChanged.SafeInvoke(this, previousState, _state);
            }
        }

        public string Id { get; private set; }

        public string Name { get; private set; }

        /// <summary>
        /// The setter is public. Writing it directly skips the TimerUpdate event and the
        /// end-of-time transition that SyncTimer performs.
        /// </summary>
        public long RemainingSeconds { get; set; }

        public long PreviousPlayerScore { get; private set; }

        public long CurrentPlayerScore
        {
            get { return _currentPlayerScore; }
            set
            {
                if (_currentPlayerScore == value)
                {
                    return;
                }

                long prev = _currentPlayerScore;
                _currentPlayerScore = value;

                PlayerScoreChanged.SafeInvoke(prev, _currentPlayerScore);
            }
        }

        public bool HasUnconsumedPoints
        {
            // Stays false when the current score equals the previous one or falls below it.
            get { return CurrentPlayerScore > PreviousPlayerScore; }
        }

        public long UnconsumedPointsAmount
        {
            get { return Math.Max(0, CurrentPlayerScore - PreviousPlayerScore); }
        }

        public double ShowTimerRemainingSeconds { get; private set; }

        public bool IsClaimed { get; private set; }

        public string AssetBundleId { get; private set; }

        public int AssetBundleVersion { get; private set; }

        public ChallengeType ChallengeType { get; private set; }

        public ChallengeRedirectActionType RedirectActionType { get; private set; }

        public int CurrentTierIndex { get; private set; }

        public int AnalyticsTierIndex
        {
            // Turns the zero-based tier into a one-based value: index 0 is reported as 1.
            get { return CurrentTierIndex + 1; }
        }
        #endregion
    }
}
