/*
 * Listens to the side menu's open-start and closed signals, which GameIndicatorsContext binds to
 * the gameplay context's instances, and toggles the indicators view's visibility on them.
 */
using PirateKings.Framework.Signals;
using PirateKings.Framework.Views;
using PirateKings.GUI.MainMenu;
using strange.extensions.mediation.impl;

namespace PirateKings.Framework.Mediators
{
    /// <summary>
    /// Hides the HUD's indicators while the side menu is open and shows them again when it closes.
    /// </summary>
    public class GameIndicatorsMediator : Mediator
    {
        [Inject]
        public GameIndicatorsView View { get; set; }

        [Inject]
        public SideMenuOpenStartSignal SideMenuOpenStartSignal { get; set; }

        [Inject]
        public SideMenuClosedSignal SideMenuClosedSignal { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();

            SideMenuOpenStartSignal.AddListener(OnSideMenuOpenStart);
            SideMenuClosedSignal.AddListener(OnSideMenuClosed);
        }

        public override void OnRemove()
        {
            base.OnRemove();

            SideMenuOpenStartSignal.RemoveListener(OnSideMenuOpenStart);
            SideMenuClosedSignal.RemoveListener(OnSideMenuClosed);
        }

        /// <summary>
        /// Hides the indicators as soon as opening starts; the menu state is ignored, so every
        /// state hides them.
        /// </summary>
        private void OnSideMenuOpenStart(MainMenuState state)
        {
            View.SetVisible(false);
        }

        /// <summary>
        /// Shows the indicators once closing is signalled; there is no counter, so a single close
        /// after several opens shows them again.
        /// </summary>
        private void OnSideMenuClosed(MainMenuState state)
        {
            View.SetVisible(true);
        }
    }
}
