/*
 * Mediates the credits popup. Initialize hooks the close and privacy-policy clicks and fills in
 * the game version and the login response key, and Remove detaches both handlers. Close, from the
 * button or from ClosePopupRequested, only closes the view, and the privacy link opens the
 * external policy page.
 */
namespace PirateKings.Framework.Mediators
{
    using strange.extensions.mediation.impl;
    using DataTypes;
    using Helpers;
    using Views;

    public class CreditsPopupMediator : BasePopupMediator<EmptyPopupData>
    {
        [Inject]
        public IPirateKingsConfigurationManager Config { get; set; }
        [Inject]
        public CreditsPopupView View { get; set; }

        protected override void Initialize()
        {
            // Detaching before attaching keeps one handler per event even if Initialize runs
            // twice.
            this.View.CloseClick -= this.OnViewCloseClick;
            this.View.CloseClick += this.OnViewCloseClick;

            this.View.PrivacyPolicyLinkClicked -= this.OnPrivcyPolicyClicked;
            this.View.PrivacyPolicyLinkClicked += this.OnPrivcyPolicyClicked;

            this.View.SetGameVersion(Config.BuildGameVersion);
            // Reads the static LoginResponseContainer, so a login response has to be set before
            // the popup opens.
            this.View.SetPlayerSecretKey(LoginResponseContainer.LoginResponse.Key);
        }

        protected override void Remove()
        {
            this.View.PrivacyPolicyLinkClicked -= this.OnPrivcyPolicyClicked;
            this.View.CloseClick -= this.OnViewCloseClick;
        }

        protected override void ClosePopupRequested()
        {
            this.OnViewCloseClick();
        }

        private void OnViewCloseClick()
        {
            this.CloseView(this.View);
        }

        private void OnPrivcyPolicyClicked()
        {
            ExternalLinkManager.OpenPrivacyPolicyPage();
        }
    }
}
