/*
 * Dispatches ConsumeChallengePointsSignal when the active challenge has unconsumed points and the
 * player reaches a fitting moment. Those moments are: a server response carrying tournament data,
 * the end of a non-golden wheel spin, the end of the golden wedge animation, arriving at the
 * island view, or closing the side menu on the wheel, slot machine or island screen. Initialize
 * asks the challenge service for the challenge and subscribes to these events only when one
 * exists. The injected properties must be set before Initialize runs. Server responses also push
 * score and timer into the challenge and send analytics, then clear the tournament data from the
 * response.
 */
using System;
using PirateKings.Framework.DataTypes.Challenges;
using PirateKings.Framework.DataTypes.Tournaments;
using PirateKings.Framework.Signals.Challenges;
using PirateKings.Game.Analytics;
using PirateKings.Game.Events;
using PirateKings.GUI;
using Web_Service.ServerObjects.DataObjects;
using MainMenuState = PirateKings.GUI.MainMenu.MainMenuState;

namespace PirateKings.Framework.Services
{
    public class ChallengePointsSyncService : IChallengePointsSyncService, IDisposable
    {
        [Inject] public CKMClient CkmClient { get; set; }
        [Inject] public IChallengeService ChallengesService { get; set; }
        [Inject] public TransitionManager TransitionManager { get; set; }
        [Inject] public ConsumeChallengePointsSignal ConsumeChallengePoints { get; set; }
        [Inject] public IMainMenuInteractionInterface MainMenu { get; set; }
        [Inject] public Wheel Wheel { get; set; }
        [Inject] public IPirateKingsAnimationsEventBus AnimationEvents { get; set; }

        public ChallengePointsSyncService() {}

        public void Initialize()
        {
            ChallengesService.GetChallengeInfo()
                .Catch(OnChallengesServiceInitializationError)
                .Done(OnChallengesServiceInitialized);
        }

        public void Dispose()
        {
            UnsubscribeFromEvents();
        }

        private void OnChallengesServiceInitializationError(Exception e)
        {
            Debugger.Log("Error has occured during ChallengePointsSyncService initialization: " + e.Message, Debugger.LogLevelType.Error, null);
        }

        private void OnChallengesServiceInitialized(Challenge challenge)
        {
            // With no challenge, Dispose only removes the handlers, so none of the triggers below
            // ever fire for this service.
            if (challenge == null)
            {
                Dispose();
                return;
            }
            SubscribeToEvents();
        }

        private void SubscribeToEvents()
        {
            // Each handler is removed before being added, so calling this again never doubles a
            // subscription.
            CkmClient.OnServerResponse -= OnServerResponse;
            CkmClient.OnServerResponse += OnServerResponse;
            MainMenu.SideMenuStateChanged -= OnMainMenuStateChanged;
            MainMenu.SideMenuStateChanged += OnMainMenuStateChanged;
            TransitionManager.OnTransitionEnd -= OnTransitionEnd;
            TransitionManager.OnTransitionEnd += OnTransitionEnd;
            Wheel.OnFinishSpin -= OnWheelSpinEnd;
            Wheel.OnFinishSpin += OnWheelSpinEnd;
            AnimationEvents.GoldenWedgeAnimationEnded -= OnGoldenWedgeAnimationEnded;
            AnimationEvents.GoldenWedgeAnimationEnded += OnGoldenWedgeAnimationEnded;
        }

        private void UnsubscribeFromEvents()
        {
            CkmClient.OnServerResponse -= OnServerResponse;
            MainMenu.SideMenuStateChanged -= OnMainMenuStateChanged;
            TransitionManager.OnTransitionEnd -= OnTransitionEnd;
            Wheel.OnFinishSpin -= OnWheelSpinEnd;
            AnimationEvents.GoldenWedgeAnimationEnded -= OnGoldenWedgeAnimationEnded;
        }

        private void OnServerResponse(BaseServerResponse response)
        {
            // Null or invalid responses are ignored entirely.
            if(response == null || !response.IsValid) return;
            UpdateChallengePoints(response);
        }

        private void OnWheelSpinEnd(WheelSegmentEconomy segmentEconomy)
        {
            // Golden segments are left to OnGoldenWedgeAnimationEnded, so for them consumption
            // waits until that animation ends.
            if(segmentEconomy.EconomyType == WheelEconomyType.Golden) return;
            TryUpdateChallengePoints();
        }

        private void OnGoldenWedgeAnimationEnded()
        {
            TryUpdateChallengePoints();
        }

        private void UpdateChallengePoints(BaseServerResponse response)
        {
            // Only a response with at least one tournament entry leads to an update; a null
            // PlayerState, or a null or empty array, returns early.
            var isPlayerChallengesUpdated = response.PlayerState != null
                && response.PlayerState.TournamentsData != null
                && response.PlayerState.TournamentsData.Length > 0;
            if (!isPlayerChallengesUpdated) return;

            // The lambda reads response.PlayerState.TournamentsData when the promise completes,
            // not when this method is called.
            ChallengesService.GetChallengeInfo()
                .Catch(OnGettingChallengeError)
                .Done(challenge => {
                    UpdateChallengeInternal(challenge, response.PlayerState.TournamentsData, response);
            });
        }

        private void UpdateChallengeInternal(Challenge challenge, TournamentsUpdateData[] updateData, BaseServerResponse response)
        {
            // Entries are applied in order, so the last entry's score wins. For example, scores 10
            // then 25 leave the challenge at 25, and analytics is sent once for each entry.
            for (var i = 0; i < updateData.Length; i++)
            {
                var tournamentsUpdateData = updateData[i];
                var score = tournamentsUpdateData.Score;
                var remainigTimeInSeconds = tournamentsUpdateData.RemaningTimeInSec;

                var isRaffle = challenge.ChallengeType == ChallengeType.Raffle;
                SendAnalyticsPointsEarned(tournamentsUpdateData.EarnedPoints, isRaffle, tournamentsUpdateData.DetailedAction);

                challenge.SetPlayerScore(score);

                // A negative remaining time, such as -1, leaves the challenge timer unchanged.
                if (remainigTimeInSeconds >= 0)
                {
                    challenge.SyncTimer(remainigTimeInSeconds);
                }
            }

            // Points are consumed here only when the player is off the mingle screen, the side
            // menu is closed and the wheel is still. Otherwise they wait for the menu-close,
            // transition-end or spin-end triggers, which go through TryUpdateChallengePoints.
            var canPointsBeConsumed = !TransitionManager.IsOnMingleScreen
                && !MainMenu.IsSideMenuOpen
                && !Wheel.IsSpinning;
            if(challenge.HasUnconsumedPoints && canPointsBeConsumed)
            {
                ConsumeChallengePoints.Dispatch();
            }

            // Clearing the array means any later pass over this same response object finds no
            // tournament data and returns early in UpdateChallengePoints.
            if (response != null && response.PlayerState != null)
            {
                response.PlayerState.TournamentsData = null;
            }
        }

        private void SendAnalyticsPointsEarned(int points, bool isRaffle, TournamentActionDetalied action)
        {
            AnalyticsManager.LogPointsEarned(points, action, isRaffle);
        }

        private void OnTransitionEnd(TransitionManager.TransitionState endState)
        {
            // Only arrival at the island view triggers a check; every other end state is ignored.
            if(endState != TransitionManager.TransitionState.MyIslandView) return;
            TryUpdateChallengePoints();
        }

        private void OnMainMenuStateChanged(MainMenuState mainMenuState)
        {
            var isMainMenuClosed = mainMenuState == MainMenuState.Closed;
            var isOnWheelScreen = TransitionManager.CurrentState == TransitionManager.TransitionState.Wheel;
            var isOnSlotMachineScreen = TransitionManager.CurrentState == TransitionManager.TransitionState.SlotMachine;
            var isOnMyIslandView = TransitionManager.CurrentState == TransitionManager.TransitionState.MyIslandView;

            // For example, closing the menu while on SlotMachine triggers a check, closing it on
            // any other screen does nothing, and opening it never does.
            var shouldUpdatePoints = isMainMenuClosed && (isOnWheelScreen || isOnSlotMachineScreen || isOnMyIslandView);
            if(!shouldUpdatePoints) return;

            TryUpdateChallengePoints();
        }

        private void TryUpdateChallengePoints()
        {
            // When there is no challenge, the promise call is skipped altogether.
            if (!ChallengesService.HasChallenge) return;


            ChallengesService.GetChallengeInfo()
                .Catch(OnGettingChallengeError)
                .Done(challenge => {
                    // Despite the variable's name, this is true for the finished states, claimed
                    // or not, and in those states no points are dispatched.
                    var challengeIsActive = challenge.State == ChallengeStateType.FinishedAndClaimed
                                            || challenge.State == ChallengeStateType.FinishedNotClaimed;
                    if (challengeIsActive) 
                    {
                        return;
                    }

                    if(challenge.HasUnconsumedPoints)
                    {
                        ConsumeChallengePoints.Dispatch();
                    }
                });
        }

        private void OnGettingChallengeError(Exception e)
        {
            Debugger.Log("ChallengePointsSyncService: Can't get challenge: " + e.Message, Debugger.LogLevelType.Error, null);
        }
    }
}
