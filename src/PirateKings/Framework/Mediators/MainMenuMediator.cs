/*
 * Relays the main menu view's side-menu state changes to signals: an opened side menu dispatches
 * SideMenuOpenStartSignal and a closed one dispatches SideMenuClosedSignal, each carrying the
 * state.
 */
using PirateKings.Framework.Signals;
using PirateKings.Framework.Views;
using strange.extensions.mediation.impl;

namespace PirateKings.Framework.Mediators
{
    public class MainMenuMediator : Mediator
    {
        #region Public Properties

        [Inject] public MainMenuView View { get; set; }
        [Inject] public SideMenuOpenStartSignal SideMenuOpenStartSignal { get; set; }
        [Inject] public SideMenuClosedSignal SideMenuClosedSignal { get; set; }

        #endregion //Public Properties

        #region Public Methods

        public override void OnRegister()
        {
            base.OnRegister();

            // Removing before adding keeps a single registration if OnRegister runs more than
            // once.
            View.SideMenuStateChanged -= OnSideMenuStateChanged;
            View.SideMenuStateChanged += OnSideMenuStateChanged;
        }

        #endregion //Public Methods

        #region Private Methods

        private void OnSideMenuStateChanged(GUI.MainMenu.MainMenuState state)
        {
            // States other than SideMenuOpened and Closed are ignored.
            switch (state)
            {
                case GUI.MainMenu.MainMenuState.SideMenuOpened:
                    SideMenuOpenStartSignal.Dispatch(state);
                    break;
                case GUI.MainMenu.MainMenuState.Closed:
                    SideMenuClosedSignal.Dispatch(state);
                    break;
            }
        }

        #endregion //Private Methods
    }
}
