/*
 * Drives the top wood bar as a four-state machine (Closed, Opening, Open, Closing) over its
 * injected view, announcing each change through ViewStateChanged. Show activates the root and one
 * content, takes that content's icon and toggle buttons, and starts a timed open coroutine on the
 * view. Close is a coroutine that waits the view's close time and then hides everything. A show
 * counter lets a Show that arrives during a close override it. Toggle clicks from the view are
 * made exclusive here and then passed on with their index.
 */
using System;
using System.Collections;
using JellyTools;
using PirateKings.Assets.Scripts.Framework.Views.TopWoodBar;
using UnityEngine;

namespace PirateKings.Assets.Scripts.GUI.TopWoodBar
{
    /// <summary>
    /// Drives the top wood bar: opens it with one content (whose view then runs through its own mediator), sets the
    /// content's icon and toggle buttons, relays button and ribbon clicks to the content's mediator, and closes it.
    /// </summary>
    public class TopWoodBar : ITopWoodBar
    {
        [Inject]
        public TopWoodBarView View { get; set; }

        public event Action<int> WoodbarButtonClicked;
        public event Action RibbonButtonClicked;
        public event Action<TopWoodBarViewState> ViewStateChanged;

        private TopWoodBarViewState _viewState = TopWoodBarViewState.Closed;
        private bool _shouldShowNoFriends;
        private Coroutine _openRoutine;
        /// <summary>
        /// Incremented by every Show; Close compares it before and after its wait to detect a Show
        /// in between.
        /// </summary>
        private int _showCount;

        public TopWoodBarViewState ViewState
        {
            get { return _viewState; }
        }

        public bool ShoudShowNoFriends
        {
            get { return _shouldShowNoFriends; }
        }

        public bool IsOpen
        {
            // Opening already counts as open, so a bar that is still sliding down reports IsOpen.
            get { return _viewState == TopWoodBarViewState.Open || _viewState == TopWoodBarViewState.Opening; }
        }

        public ShopTimer ShopTimer
        {
            get { return View.ShopTimer; }
        }

        public TopWoodBarContentType LastContentType { get; private set; }

        [PostConstruct]
        public void PostConstruct()
        {
            // Removing before adding keeps a single subscription if PostConstruct runs more than
            // once.
            View.ToggleButtonClicked -= OnToggleButtonClicked;
            View.ToggleButtonClicked += OnToggleButtonClicked;
            View.RibbonClicked -= OnRibbonClicked;
            View.RibbonClicked += OnRibbonClicked;
        }

        public void Show(TopWoodBarContentType contentType, string showTrigger = "", object data = null)
        {
            Debugger.Log(string.Format("TopWoodBar: show {0} ({1})", contentType, showTrigger));

            _showCount++;
            // Only a boxed bool true sets the flag; any other data, including null, clears it.
            _shouldShowNoFriends = data is bool && (bool)data;
            LastContentType = contentType;

            View.HideAllContents();
            if (View.Root != null)
            {
                View.Root.SetActive(true);
            }

            GameObject content = View.GetContent(contentType);
            if (content != null)
            {
                // A content that never woke up has no buttons yet: it gets them once active.
                bool buttonsSet = TrySetContentButtons(content);
                content.SetActive(true);
                if (!buttonsSet && !TrySetContentButtons(content))
                {
                    // Neither attempt found buttons, so SetButtons(null) hides every toggle button
                    // and the previous content's buttons do not linger.
                    View.SetButtons(null);
                }
            }

            SetRibbonState(TopWoodBarRibbonState.Up);

            // A second Show while the bar is opening restarts the open timer rather than running
            // two routines.
            if (_openRoutine != null)
            {
                View.StopCoroutine(_openRoutine);
            }

            _openRoutine = View.StartCoroutine(Open());
        }

        public IEnumerator Close(string closeTrigger = "")
        {
            // Closing twice does nothing; the caller must run Close as a coroutine, since it only
            // acts when enumerated.
            if (_viewState == TopWoodBarViewState.Closed || _viewState == TopWoodBarViewState.Closing)
            {
                yield break;
            }

            Debugger.Log(string.Format("TopWoodBar: close {0} ({1})", LastContentType, closeTrigger));

            if (_openRoutine != null)
            {
                // Stopping the open routine keeps it from setting Open after the bar has begun
                // closing.
                View.StopCoroutine(_openRoutine);
                _openRoutine = null;
            }

            int showCount = _showCount;
            SetViewState(TopWoodBarViewState.Closing);
            SetRibbonState(TopWoodBarRibbonState.Close);

            yield return new WaitForSeconds(View.CloseTime);

            // If a Show ran during the wait (count 3 at the start, 4 after), the bar stays as that
            // Show set it, and the hide and the Closed state are skipped.
            if (showCount != _showCount)
            {
                yield break;
            }

            View.HideAllContents();
            if (View.Root != null)
            {
                View.Root.SetActive(false);
            }

            SetViewState(TopWoodBarViewState.Closed);
        }

        public void SetRibbonState(TopWoodBarRibbonState state)
        {
            View.SetRibbon(state);
        }

        public void SetAllToggleButtonsOff()
        {
            for (int i = 0; i < View.ToggleButtons.Length; i++)
            {
                View.SetButtonPressed(i, false);
            }
        }

        public void SetToggleButton(int buttonIndex, bool isOn)
        {
            if (isOn)
            {
                // Turning one button on first clears them all, so at most one shows pressed;
                // turning one off changes only that button.
                SetAllToggleButtonsOff();
            }

            View.SetButtonPressed(buttonIndex, isOn);
        }

        private bool TrySetContentButtons(GameObject content)
        {
            ITopWoodBarContent woodBarContent = content.GetComponent<ITopWoodBarContent>();
            if (woodBarContent == null || woodBarContent.Buttons == null)
            {
                return false;
            }

            View.SetIcon(woodBarContent.TopWoodBarIcon);
            View.SetButtons(woodBarContent.Buttons);
            return true;
        }

        private IEnumerator Open()
        {
            SetViewState(TopWoodBarViewState.Opening);

            yield return new WaitForSeconds(View.OpenTime);

            _openRoutine = null;
            SetViewState(TopWoodBarViewState.Open);
        }

        private void SetViewState(TopWoodBarViewState state)
        {
            _viewState = state;

            if (ViewStateChanged != null)
            {
                ViewStateChanged(state);
            }
        }

        private void OnToggleButtonClicked(int buttonIndex)
        {
            // The button is marked pressed before listeners hear of the click, so they see the new
            // selection.
            SetToggleButton(buttonIndex, true);

            if (WoodbarButtonClicked != null)
            {
                WoodbarButtonClicked(buttonIndex);
            }
        }

        private void OnRibbonClicked()
        {
            if (RibbonButtonClicked != null)
            {
                RibbonButtonClicked();
            }
        }
    }
}
