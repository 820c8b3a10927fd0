/*
 * Passes the MainMenuController's side-menu state changes on through its own SideMenuStateChanged
 * event.
 */
using System;
using JellyTools.Extensions;
using PirateKings.GUI.MainMenu;
using PirateKings.Utilities;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace PirateKings.Framework.Views {
    public class MainMenuView : View {
        [SerializeField] MainMenuController _mainMenuController;

        public event System.Action<MainMenuState> SideMenuStateChanged;

        void Awake()
        {
            // Removing the handler before adding it keeps at most one copy attached; removing a
            // handler that is not attached does nothing.
            _mainMenuController.SideMenuStateChanged -= OnSideMenuStateChanged;
            _mainMenuController.SideMenuStateChanged += OnSideMenuStateChanged;
        }

        void OnSideMenuStateChanged(MainMenuState state)
        {
            SideMenuStateChanged.SafeInvoke(state);
        }
    }

}
