/*
 * Runs the side menu as a small state machine over MainMenuState: the open, close and switch
 * methods pick which of the three pages is active, slide MenuPanel between the open and closed
 * local positions, and record the new state, which SetState reports once per actual change through
 * SideMenuStateChanged. Only one slide coroutine runs at a time; a new slide stops the old one and
 * starts from wherever the panel is. Awake registers the controller with JellyServiceLocator and
 * places the panel at the closed position to match the initial Closed state.
 */
using System;
using System.Collections;
using JellyTools;
using JellyTools.Extensions;
using UnityEngine;

namespace PirateKings.GUI.MainMenu
{
    /// <summary>
    /// The side menu of the game screen: a panel that slides in from its tab, with a main page, a settings page and an
    /// edit-profile (my pirate avatars) page. Reports each state change; registers itself as the game's main menu.
    /// </summary>
    public class MainMenuController : MonoBehaviour, IMainMenuInteractionInterface
    {
        public Transform MenuPanel;
        public Vector3 OpenLocalPosition;
        public Vector3 ClosedLocalPosition;
        public float SlideTime = 0.3f;
        public GameObject Tab;
        public Collider[] OpenButtonColliders = new Collider[0];
        public GameObject MainPage;
        public GameObject SettingsPage;
        public GameObject EditProfilePage;

        public event Action<MainMenuState> SideMenuStateChanged;

        /// <summary>
        /// Starts as Closed, matching the panel position Awake sets.
        /// </summary>
        private MainMenuState _state = MainMenuState.Closed;
        /// <summary>
        /// The running slide, kept so a new slide can stop it; null when none runs.
        /// </summary>
        private Coroutine _slideRoutine;

        public MainMenuState State
        {
            get { return _state; }
        }

        public bool IsTabVisible
        {
            get { return Tab != null && Tab.activeSelf; }
        }

        public bool IsSideMenuOpen
        {
            // Any of the three page states counts as open; Closed and TabHidden do not.
            get { return _state == MainMenuState.SideMenuOpened || _state == MainMenuState.SettingsOpened || _state == MainMenuState.MyPirateAvatarsOpened; }
        }

        public float DragSlideTime
        {
            get { return SlideTime; }
        }

        private void Awake()
        {
            JellyServiceLocator.RegisterMainMenuTarget(this);

            if (MenuPanel != null)
            {
                MenuPanel.localPosition = ClosedLocalPosition;
            }
        }

        public void OpenSideMenu()
        {
            // Returning early keeps the current page, so opening while settings are shown does not
            // jump back to the main page.
            if (IsSideMenuOpen)
            {
                return;
            }

            ShowPage(MainPage);
            Slide(OpenLocalPosition);
            SetState(MainMenuState.SideMenuOpened);
        }

        public void CloseSideMenu()
        {
            if (!IsSideMenuOpen)
            {
                return;
            }

            Slide(ClosedLocalPosition);
            SetState(MainMenuState.Closed);
        }

        public void ToggleSideMenu()
        {
            if (IsSideMenuOpen)
            {
                CloseSideMenu();
            }
            else
            {
                OpenSideMenu();
            }
        }

        public void SwitchToSettings()
        {
            // From a closed menu this slides it open and reports SideMenuOpened, then
            // SettingsOpened, two events; from an open menu only the page and state change.
            OpenSideMenu();
            ShowPage(SettingsPage);
            SetState(MainMenuState.SettingsOpened);
        }

        public void SwitchToEditProfile()
        {
            // Same sequence as SwitchToSettings, ending in MyPirateAvatarsOpened.
            OpenSideMenu();
            ShowPage(EditProfilePage);
            SetState(MainMenuState.MyPirateAvatarsOpened);
        }

        public void EnableOpenButtonColliders(bool isEnabled)
        {
            // Every entry must be assigned; an empty array does nothing.
            foreach (Collider openButtonCollider in OpenButtonColliders)
            {
                openButtonCollider.enabled = isEnabled;
            }
        }

        public void HideSideMenuTab(bool animate)
        {
            // If the menu is open this reports Closed before TabHidden, two events in a row.
            CloseSideMenu();

            if (Tab != null)
            {
                Tab.SetActive(false);
            }

            // TabHidden is not an open state, so a later OpenSideMenu still slides the panel open.
            SetState(MainMenuState.TabHidden);
        }

        private void ShowPage(GameObject page)
        {
            // Each page is compared with the requested one, so exactly one stays active; a page
            // that is none of the three hides all of them.
            SetPageActive(MainPage, page == MainPage);
            SetPageActive(SettingsPage, page == SettingsPage);
            SetPageActive(EditProfilePage, page == EditProfilePage);
        }

        private static void SetPageActive(GameObject page, bool isActive)
        {
            if (page != null)
            {
                page.SetActive(isActive);
            }
        }

        private void Slide(Vector3 targetLocalPosition)
        {
            if (MenuPanel == null)
            {
                return;
            }

            if (_slideRoutine != null)
            {
                // Stopping the old routine keeps two slides from writing localPosition in the same
                // frame.
                StopCoroutine(_slideRoutine);
            }

            _slideRoutine = StartCoroutine(SlideTo(targetLocalPosition));
        }

        private IEnumerator SlideTo(Vector3 targetLocalPosition)
        {
            // Starting from the current position lets a slide reversed midway continue from where
            // the panel stopped instead of jumping.
            Vector3 from = MenuPanel.localPosition;
            float elapsed = 0f;
            while (elapsed < SlideTime)
            {
                elapsed += Time.deltaTime;
                // The elapsed fraction of SlideTime feeds the easing, e.g. 0.15 s into a 0.3 s
                // slide gives 0.5.
                MenuPanel.localPosition = Vector3.Lerp(from, targetLocalPosition, Easing.Ease(Easing.EaseType.EaseOutCubic, elapsed / SlideTime));
                yield return null;
            }

            // Snaps to the exact target, covering the last frame's overshoot and a SlideTime of
            // zero or less, when the loop never runs.
            MenuPanel.localPosition = targetLocalPosition;
            _slideRoutine = null;
        }

        private void SetState(MainMenuState state)
        {
            // Repeated states are dropped, so listeners hear each change only once.
            if (_state == state)
            {
                return;
            }

            _state = state;
            Debugger.Log("MainMenuController: " + state);
            SideMenuStateChanged.SafeInvoke(state);
        }
    }
}
