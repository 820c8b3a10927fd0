using JellyTools;
using PirateKings.Framework.DataTypes;
using PirateKings.Framework.Signals.Tutorial;
using PirateKings.Framework.Views;

namespace PirateKings.Framework.Mediators
{
    /// <summary>
    /// The end of tutorial popup: claim dispatches the claim of the tutorial's reward and closes the popup.
    /// </summary>
    public class TutorialEndPopupMediator : BasePopupMediator<EmptyPopupData>
    {
        [Inject]
        public TutorialEndPopupView View { get; set; }

        protected override void Initialize()
        {
            View.ClaimClicked += OnClaimClicked;
        }

        protected override void Remove()
        {
            View.ClaimClicked -= OnClaimClicked;
        }

        protected override void ClosePopupRequested()
        {
            OnClaimClicked();
        }

        private void OnClaimClicked()
        {
            // the signal is the gameplay context's (its command is bound there)
            JellyServiceLocator.GetGameplaySignal<ClaimEndTutorialRewardSignal>().Dispatch();
            CloseView(View);
        }
    }
}
