/*
 * Plays the pirate avatar reward sequence when the incentive avatar reward signal fires. Input is
 * locked in UGuiOnly mode, a loading icon and a half-black background appear, and the main menu
 * switches to the edit-profile page after its drag slide time. The view's sequence manager is then
 * started with data built from the signal's server response. The loading icon is hidden when the
 * avatar assets are retrieved, and input is unlocked when the reveal animation finishes.
 */
using System.Collections;
using PirateKings.Framework.DataTypes;
using PirateKings.Framework.Services;
using PirateKings.Framework.Signals.IncentiveReward;
using PirateKings.GUI.Darkbackground;
using PirateKings.Input;
using strange.extensions.mediation.impl;
using UnityEngine;
using JellyTools;
using JellyTools.Extensions;

namespace PirateKings.Framework.Mediators
{
    public class MyPirateAvatarsMediator : Mediator
    {
        #region Public Properties

        [Inject] public ILegacyInputManager InputManager { get; set; }
        [Inject] public ICoroutineService CoroutineService { get; set; }
        [Inject] public IncentivePirateAvatarRewardSequenceSignal IncentiveRewardSequenceStartSignal { get; set; }

        [Inject]
        public MyPirateAvatarsView View { get; set; }

        #endregion //Public Properties

        #region Private Properties

        /// <summary>
        /// Handle returned by LockInput, kept so UnlockInput releases the same lock.
        /// </summary>
        private InputLockObject _inputLock;

        #endregion //Private Properties

        #region Public Methods

        public override void OnRegister()
        {
            IncentiveRewardSequenceStartSignal.AddListener(OnIncentiveRewardStartReceived);

            View.AvatarReceiveSequenceManager.AvatarRevealAnimationFinished -= OnAvatarRevealAnimationFinished;
            View.AvatarReceiveSequenceManager.AvatarRevealAnimationFinished += OnAvatarRevealAnimationFinished;

            View.AvatarReceiveSequenceManager.AvatarAssetsRetrieved -= OnPirateAvatarAssetsRetrieved;
            View.AvatarReceiveSequenceManager.AvatarAssetsRetrieved += OnPirateAvatarAssetsRetrieved;
        }

        public override void OnRemove()
        {
            IncentiveRewardSequenceStartSignal.RemoveListener(OnIncentiveRewardStartReceived);
            View.AvatarReceiveSequenceManager.AvatarRevealAnimationFinished -= OnAvatarRevealAnimationFinished;
        }

        #endregion //Public Methods

        #region Private Methods

        private void OnPirateAvatarAssetsRetrieved()
        {
            JellySingletonHolder<LoadingIcon, LoadingIcon>.Instance.Hide();
        }

        private void OnAvatarRevealAnimationFinished(bool success)
        {
            // Input is unlocked whether or not the reveal succeeded.
            UnlockInput();
        }

        private void OnIncentiveRewardStartReceived()
        {
            // The lock is taken before anything else starts, so the UGuiOnly input mode applies
            // for the whole sequence.
            LockInput();

            // Runs as a coroutine, so the page switch waits for the menu's slide time while the
            // rest of this method continues at once.
            CoroutineService.StartCoroutine(OpenEditProfileMenuPage());
            JellySingletonHolder<LoadingIcon, LoadingIcon>.Instance.Show();
            CoroutineService.StartCoroutine(JellySingletonHolder<UguiDarkBackgrounds, UguiDarkBackgrounds>.Instance.SetBackground(UguiDarkBackgrounds.BackgroundType.HalfBlack, false));

            // The sequence data is built from the SourceServerResponse property held on the
            // signal.
            PirateAvatarReceiveSequenceData avatarReceiveSequenceData = PirateAvatarReceiveSequenceData.FromVideoBonusClaimResponse(IncentiveRewardSequenceStartSignal.SourceServerResponse);
            View.AvatarReceiveSequenceManager.StartPirateAvatarReceivedSequence(avatarReceiveSequenceData);
        }

        private IEnumerator OpenEditProfileMenuPage()
        {
            // Waiting the menu's own drag slide time before switching pages gives the menu time to
            // finish sliding first.
            yield return new WaitForSeconds(JellyServiceLocator.MainMenuInterface.DragSlideTime);
            JellyServiceLocator.MainMenuInterface.SwitchToEditProfile();
        }

        private void LockInput()
        {
            _inputLock = InputManager.LockInput(new InputLockRequest(InputMode.UGuiOnly, "Reward pirate avatar sequence", "Lock input during Reward pirate avatar sequence", false));
        }

        private void UnlockInput()
        {
            InputManager.UnlockInput(_inputLock);
        }

        #endregion //Private Methods
    }
}
