/*
 * Tells the player that cash was stolen. SetText fills one message with the thief's name and the
 * stolen amount, and the popup reports itself shown when the Animator's fade-in state exits.
 */
using PirateKings.Game.AnimationBehaviours;
using UnityEngine;
using UnityEngine.UI;

namespace PirateKings.Framework.Views
{
    [RequireComponent(typeof(Animator))]
    public class OutOfCashTheftPopupView : BasePopupView
    {
        [SerializeField] private Text _text;

        private Animator _animator;

        protected override void Start()
        {
            base.Start();
            _animator = GetComponent<Animator>();

            var fadeBehaviour = _animator.GetBehaviour<PopupFadeInBehaviour>();
            fadeBehaviour.FadeInStateExit.AddListener(OnDialogFadeInEnded);
        }

        private void OnDialogFadeInEnded()
        {
            ReportPopupShown();
        }

        public void OnCloseClick()
        {
            ReportCloseClicked();
        }

        public void SetText(NewsItem theft)
        {
            // Falls back to a generic thief string when theft or its ByWhom is null, and to 0 when
            // StealData is missing, so a null theft still produces a full message.
            string whoStole = PirateKingStrings.SimpleTextPopup.SomeOne;

            if (theft != null && theft.ByWhom != null)
            {
                whoStole = theft.ByWhom.Name;
            }

            long stolenAmount = 0;

            if (theft != null && theft.StealData != null)
            {
                stolenAmount = theft.StealData.StolenAmount;
            }

            // The amount is grouped with N0, e.g. 250000 becomes "250,000" under comma grouping.
            _text.text = string.Format(PirateKingStrings.SimpleTextPopup.OutOfCashTheftText, whoStole,
                stolenAmount.ToString("N0"));
        }
    }
}
