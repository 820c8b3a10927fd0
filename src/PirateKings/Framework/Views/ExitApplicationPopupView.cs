/*
 * Exit confirmation popup: play and exit clicks raise their own events, close reports through the
 * base popup, and the three buttons are exposed as GameObjects. The popup reports itself shown
 * only when the Animator's fade-in state exits, not in Start.
 */
using System;
using JellyTools.Extensions;
using PirateKings.Game.AnimationBehaviours;
using UnityEngine;
using UnityEngine.UI;

namespace PirateKings.Framework.Views
{
    [RequireComponent(typeof(Animator))]
    public class ExitApplicationPopupView : BasePopupView
    {
        [SerializeField] private GameObject _exitButton;
        [SerializeField] private GameObject _playButton;
        [SerializeField] private GameObject _closeButton;

        private Animator _animator;

        public GameObject ExitButton
        {
            get { return _exitButton; }
        }

        public GameObject PlayButon
        {
            get { return _playButton; }
        }
        
        public GameObject CloseButton
        {
            get { return _closeButton; }
        }

        public event Action PlayClick;
        public event Action ExitClick;

        protected override void Start()
        {
            base.Start();
            // The Animator's controller must contain a PopupFadeInBehaviour; without one,
            // GetBehaviour returns null and subscribing throws.
            _animator = GetComponent<Animator>();

            var behaviour = _animator.GetBehaviour<PopupFadeInBehaviour>();
            behaviour.FadeInStateExit.AddListener(OnDialogFadeInEnded);
        }

        private void OnDialogFadeInEnded()
        {
            ReportPopupShown();
        }

        public void OnPlayClick()
        {
            PlayClick.SafeInvoke();
        }

        public void OnExitClick()
        {
            ExitClick.SafeInvoke();
        }

        public void OnCloseClick()
        {
            ReportCloseClicked();
        }
    }
}
