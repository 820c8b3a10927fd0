using JellyTools.Extensions;
using PirateKings.Framework.DataTypes;
using PirateKings.Framework.Views;

namespace PirateKings.Framework.Mediators
{
    /// <summary>
    /// The auto spin tutorial popup: shows the unlock message while auto spin is locked (else its ignition time);
    /// on close calls the data's close callback.
    /// </summary>
    public class AutoSpinTutorialPopupMediator : BasePopupMediator<AutoSpinTutorialPopupData>
    {
        [Inject]
        public AutoSpinTutorialPopupView View { get; set; }

        protected override void Initialize()
        {
            View.SetMessage(PopupData.IsLocked ? PopupData.UnlockMessage : string.Format("{0}", PopupData.IgnitionTime));
            View.CloseClicked += OnCloseClicked;
        }

        protected override void Remove()
        {
            View.CloseClicked -= OnCloseClicked;
        }

        protected override void ClosePopupRequested()
        {
            OnCloseClicked();
        }

        private void OnCloseClicked()
        {
            CloseView(View);
            PopupData.CloseCallback.SafeInvoke();
        }
    }
}
