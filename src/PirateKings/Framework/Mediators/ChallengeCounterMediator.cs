/*
 * Controls a challenge score counter on the main screen. It fetches the current challenge, then
 * sets up according to its state: running challenges get timer, finish and claim handlers; a
 * finished challenge switches the view to its finished look; a claimed challenge, a null
 * challenge, a failed fetch or any other state destroys the counter's GameObject. Showing and
 * hiding are gated by tutorial, transition and side-menu-tab conditions, and clicks open the
 * challenge popup. The consume-points signal refetches the challenge to animate the score change
 * and then consumes it.
 */
namespace PirateKings.Framework.Mediators
{
    using PirateKings.Framework.DataTypes.Challenges;
    using PirateKings.Framework.Services;
    using PirateKings.Framework.Signals.Challenges;
    using PirateKings.Framework.Views;
    using PirateKings.GUI.MainMenu;
    using RSG;
    using System;
    using strange.extensions.mediation.impl;
    using JellyTools;
    using Debugger = JellyTools.Debugger;

    /// <summary>
    /// The challenge handlers are attached to the Challenge object held in _attachedChallenge, so
    /// that reference must be set before they are added and is used again to remove them.
    /// </summary>
    public class ChallengeCounterMediator : Mediator
    {
        [Inject]
        public TutorialManager TutorialManager { get; set; }

        [Inject]
        public TransitionManager TransitionManager { get; set; }

        [Inject]
        public ChallengeCounterView View { get; set; }

        [Inject]
        public IChallengeService ChallengeService { get; set; }

        [Inject]
        public ShowChallengePopupSignal ShowChallengePopupSignal { get; set; }

        [Inject]
        public ConsumeChallengePointsSignal ConsumeChallengePointsSignal { get; set; }

        private Challenge _attachedChallenge;
        /// <summary>
        /// Threshold in seconds: the timer is updated only once the remaining time drops to this
        /// value or below. For example, with a threshold of 3600, 7200 remaining is ignored and
        /// 1800 is shown.
        /// </summary>
        private double _remainingSecondsToShowTimer = 0;
        /// <summary>
        /// Only held and then cleared in DestroyCounter. Clearing it does not stop a load that is
        /// still in progress from calling UpdateAssets.
        /// </summary>
        private IPromise<ChallengeVisualData> _loadVisualDataPromise;

        public ChallengeCounterMediator()
        {

        }

        #region Unity methods

        public override void OnRegister()
        {
            View.Click += OnViewClick;
            // The listener is added before Initialize, whose promise resolves later, so a consume
            // signal can arrive before any challenge is attached.
            ConsumeChallengePointsSignal.AddListener(ConsumeChallengePoints);

            Initialize();
            base.OnRegister();
        }

        public override void OnRemove()
        {
            View.Click -= OnViewClick;
            // This clears every listener on the signal, not just ConsumeChallengePoints.
            ConsumeChallengePointsSignal.RemoveAllListeners();
            UnsubscribeFromTournamentEvents();
            UnsubscribeFromGameEvents();
            base.OnRemove();
        }
        
        #endregion

        public void UpdateAssets(ChallengeVisualData visualData)
        {
            View.UpdateAssets(visualData.CounterPointsSprite);
        }

        #region Game event handling
        
        private void SubscribeToGameEvents()
        {
            // Each handler is removed before it is added, because this method runs from both
            // AttachToRunningTournament and AttachToFinishedChallenge, and a running challenge
            // that finishes passes through both.
            JellySingletonHolder<IWheel, Wheel>.Instance.OnSpinStarterd -= OnSpinStarted;
            JellySingletonHolder<IWheel, Wheel>.Instance.OnSpinStarterd += OnSpinStarted;
            
            JellySingletonHolder<IWheel, Wheel>.Instance.OnFinishSpin -= OnSpinEnd;
            JellySingletonHolder<IWheel, Wheel>.Instance.OnFinishSpin += OnSpinEnd;

            JellyServiceLocator.GameplayEventBus.ShowTopRightMenu -= TryShow;
            JellyServiceLocator.GameplayEventBus.ShowTopRightMenu += TryShow;
            
            JellyServiceLocator.GameplayEventBus.HideTopRightMenu -= TryHide;
            JellyServiceLocator.GameplayEventBus.HideTopRightMenu += TryHide;
            
            JellyServiceLocator.MainMenuInterface.SideMenuStateChanged -= OnSideMenuStateChanged;
            JellyServiceLocator.MainMenuInterface.SideMenuStateChanged += OnSideMenuStateChanged;
            
            JellyServiceLocator.GameplayEventBus.PromotinalNavButtonShowRequest -= TryShow;
            JellyServiceLocator.GameplayEventBus.PromotinalNavButtonShowRequest += TryShow;
        }


        private void OnSpinStarted(bool isAutoSpin)
        {
            View.SetInterractable(false);
        }

        private void OnSpinEnd(WheelSegmentEconomy econumy)
        {
            View.SetInterractable(true);
        }

        private void OnViewClick()
        {
            // Clicks are ignored on the Attack and Steal screens and during any transition. The
            // click sound plays only when the popup is dispatched.
            if (TransitionManager.CurrentState == TransitionManager.TransitionState.Attack
                || TransitionManager.CurrentState == TransitionManager.TransitionState.Steal
                || TransitionManager.IsTransitioning)
            {
                return;
            }

            JellySingletonHolder<AudioManager, AudioManager>.Instance.PlayFX(AudioManager.SoundFXType.UIClick, false, 0, 1);
            ShowChallengePopupSignal.Dispatch(PopupTrigger.CounterBar);
        }

        private void UnsubscribeFromGameEvents()
        {
            // The wheel singleton is null-checked before its events are touched; the event-bus and
            // main-menu handlers are removed without a check.
            if (JellySingletonHolder<IWheel, Wheel>.Instance != null)
            {
                JellySingletonHolder<IWheel, Wheel>.Instance.OnSpinStarterd -= OnSpinStarted;
                JellySingletonHolder<IWheel, Wheel>.Instance.OnFinishSpin -= OnSpinEnd;
            }

            JellyServiceLocator.GameplayEventBus.ShowTopRightMenu -= TryShow;
            JellyServiceLocator.GameplayEventBus.HideTopRightMenu -= TryHide;
            JellyServiceLocator.MainMenuInterface.SideMenuStateChanged -= OnSideMenuStateChanged;
            JellyServiceLocator.GameplayEventBus.PromotinalNavButtonShowRequest -= TryShow;
        }
        

        private void UnsubscribeFromTournamentEvents()
        {
            if (_attachedChallenge != null)
            {
                _attachedChallenge.Claimed -= AttachToClaimed;
                _attachedChallenge.TimerUpdate -= OnTournamentTimerUpdate;
                _attachedChallenge.Finished -= AttachToFinishedChallenge;
            }
        }

        private void OnSideMenuStateChanged(MainMenuState state)
        {
            // Only Closed and SideMenuOpened affect the counter; all other menu states are
            // ignored.
            switch (state)
            {
                case MainMenuState.Closed:
                    TryShow();
                    break;
                case MainMenuState.SideMenuOpened:
                    TryHide();
                    break;
            }
        }
        #endregion

        #region Show/Hide

        private void TryShow()
        {
            // The view is shown only when the main-menu tab is visible, no tutorial is running and
            // no transition is in progress; otherwise the call does nothing.
            if (!JellyServiceLocator.MainMenuInterface.IsTabVisible
                || TutorialManager.InTutorial
                || TransitionManager.IsTransitioning)
            {
                return;
            }

            View.Show();
        }

        private void TryHide()
        {
            // Hiding is also suppressed during a tutorial, so the view keeps whatever visibility
            // it already had.
            if (TutorialManager.InTutorial)
            {
                return;
            }

            View.Hide();
        }

        #endregion

        private void Initialize()
        {
            ChallengeService.GetChallengeInfo().Then((chal) =>
            {
                InitializeWithChallenge(chal);
            }).Catch((e) =>
            {
                Debugger.Log("Failed to get challenge", Debugger.LogLevelType.Error);
                // A failed fetch removes the counter for good; this mediator never retries the
                // fetch.
                DestroyCounter();
            });
        }

        private void InitializeWithChallenge(Challenge challenge)
        {
            if (challenge == null)
            {
                DestroyCounter();
                return;
            }

            _loadVisualDataPromise = ChallengeService.GetChallengeVisualData().Then((visualData) =>
            {
                UpdateAssets(visualData);

            });

            _remainingSecondsToShowTimer = challenge.ShowTimerRemainingSeconds;
            _attachedChallenge = challenge;

            // Claimed is attached before the state switch, so a challenge that is later claimed
            // will reach AttachToClaimed whichever path it takes.
            _attachedChallenge.Claimed -= AttachToClaimed;
            _attachedChallenge.Claimed += AttachToClaimed;
            
            switch (challenge.State)
            {
                // The state decides the setup path. Any state not listed here destroys the
                // counter.
                case ChallengeStateType.FinishedNotClaimed:
                    AttachToFinishedChallenge(_attachedChallenge);
                    break;
                case ChallengeStateType.Running:
                    AttachToRunningTournament(_attachedChallenge);
                    break;
                case ChallengeStateType.FinishedAndClaimed:
                    AttachToClaimed(_attachedChallenge);
                    break;
                default:
                    DestroyCounter();
                    break;
            }
        }

        #region Challange EVents

        private void AttachToFinishedChallenge(Challenge challenge)
        {
            SubscribeToGameEvents();

            // This method also handles the Finished event. Removing the timer and Finished
            // handlers keeps the finished setup from running again for this challenge and stops
            // further timer updates.
            challenge.TimerUpdate -= OnTournamentTimerUpdate;
            challenge.Finished -= AttachToFinishedChallenge;

            View.SetToFinishedState();
            TryShow();

            string message = string.Format("Challenge counter bar is set to FINISHED state. ChallengeId={0}", challenge.Id);
            JellyTools.JellyServiceLocator.TraceLogManager.WriteEntry(message, "Main");
        }

        private void AttachToRunningTournament(Challenge challenge)
        {
            SubscribeToGameEvents();

            challenge.Finished -= AttachToFinishedChallenge;
            challenge.Finished += AttachToFinishedChallenge;
            challenge.TimerUpdate -= OnTournamentTimerUpdate;
            challenge.TimerUpdate += OnTournamentTimerUpdate;

            // The view starts from the challenge's current score, so earlier points show at once
            // without an animation.
            View.SetInitialState(challenge.CurrentPlayerScore);

            // On the mingle screen a running counter starts hidden and appears only after a later
            // show event.
            if (TransitionManager.IsOnMingleScreen)
            {
                TryHide();
            }
            else
            {
                TryShow();
            }

            string message = string.Format("Challenge counter bar is set to RUNNING state. ChallengeId={0}", challenge.Id);
            JellyTools.JellyServiceLocator.TraceLogManager.WriteEntry(message, "Main");
        }

        private void AttachToClaimed(Challenge challenge)
        {
            UnsubscribeFromGameEvents();

            challenge.TimerUpdate -= OnTournamentTimerUpdate;
            challenge.Finished -= AttachToFinishedChallenge;
            challenge.Claimed -= AttachToClaimed;

            // TryHide is skipped during a tutorial, but DestroyCounter below still removes the
            // view in every case.
            TryHide();

            string message = string.Format("Challenge counter bar has been DESTROYED. Challenge is claimed ChallengeId={0}", challenge.Id);
            JellyTools.JellyServiceLocator.TraceLogManager.WriteEntry(message, "Main");

            DestroyCounter();
        }

        private void OnTournamentTimerUpdate(double remainingTime)
        {
            if (remainingTime <= _remainingSecondsToShowTimer)
            {
                View.UpdateTimer(remainingTime);
            }
        }
        #endregion

        private void ConsumeChallengePoints()
        {
            View.BounceIcon();
            ChallengeService.GetChallengeInfo().Then((chal) =>
            {
                // The challenge is fetched again, so the animation runs from its latest previous
                // and current scores; ConsumeScore is then called on that fetched object after the
                // animation starts.
                View.PlayPointsConsumed((int)(chal.PreviousPlayerScore), (int)(chal.CurrentPlayerScore));
                chal.ConsumeScore();
            }).Catch((exception) =>
            {
                Debugger.Log(exception.Message, Debugger.LogLevelType.Error);
                PirateKings.Assets.Scripts.Debug.CrashlyticsCustomLogs.CrashlyticsCustomLogsManager.LogFail(PirateKings.Assets.Scripts.Debug.CrashlyticsCustomLogs.CrashlyticsCustomExceptionType.ChallengeCounterBar, "FailedToConsumeChallengePoints", exception.Message);
            });
            
        }
        
        /// <summary>
        /// This removes only the challenge handlers. Game-event handlers added by the Attach
        /// methods are removed here only through AttachToClaimed, which calls
        /// UnsubscribeFromGameEvents first.
        /// </summary>
        private void DestroyCounter()
        {
            _loadVisualDataPromise = null;
            
            UnsubscribeFromTournamentEvents();
            UnityEngine.Object.Destroy(View.gameObject);
        }
    }
}
