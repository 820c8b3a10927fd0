/*
 * Holds the top wood bar's scene references and turns its UI clicks into two plain events:
 * ToggleButtonClicked, which carries the button's index, and RibbonClicked. TopWoodBar calls the
 * setters to find a content by type, hide all contents, lay out up to ToggleButtons.Length toggle
 * buttons, mark one pressed, switch the ribbon state and set the icon. It reads OpenTime and
 * CloseTime as its open and close waits.
 */
using System;
using PirateKings.Assets.Scripts.GUI.TopWoodBar;
using UnityEngine;
using UnityEngine.UI;

namespace PirateKings.Assets.Scripts.Framework.Views.TopWoodBar
{
    /// <summary>
    /// The wood bar that slides down over the game screen and hosts a content (leaderboard, gifting, store, attack,
    /// steal, friends): its root, the content objects by type, the toggle buttons, the ribbon button, the icon and the shop timer.
    /// </summary>
    public class TopWoodBarView : MonoBehaviour
    {
        [Serializable]
        public class ContentEntry
        {
            public TopWoodBarContentType ContentType;
            public GameObject Content;
        }

        public GameObject Root;
        public ContentEntry[] Contents = new ContentEntry[0];
        public Image TopIcon;
        public Button[] ToggleButtons = new Button[0];
        public Text[] ToggleButtonTexts = new Text[0];
        /// <summary>
        /// Parallel to ToggleButtons by index, so entry i is the pressed overlay of button i; this
        /// array and ToggleButtonTexts may be shorter, and the setters check that.
        /// </summary>
        public GameObject[] ToggleButtonsPressed = new GameObject[0];
        public Button RibbonButton;
        public GameObject RibbonUp;
        public GameObject RibbonDown;
        public ShopTimer ShopTimer;
        public float OpenTime = 0.3f;
        public float CloseTime = 0.3f;

        public event Action<int> ToggleButtonClicked;
        public event Action RibbonClicked;

        private void Awake()
        {
            for (int i = 0; i < ToggleButtons.Length; i++)
            {
                // Copied on each iteration so each listener reports its own index; capturing i
                // directly would make every listener read the loop's final value.
                int buttonIndex = i;
                ToggleButtons[i].onClick.AddListener(() => OnToggleButtonClicked(buttonIndex));
            }

            if (RibbonButton != null)
            {
                RibbonButton.onClick.AddListener(OnRibbonClicked);
            }
        }

        public GameObject GetContent(TopWoodBarContentType contentType)
        {
            foreach (ContentEntry entry in Contents)
            {
                // The first entry with the type wins; when none matches, null is returned and
                // TopWoodBar activates no content.
                if (entry != null && entry.ContentType == contentType)
                {
                    return entry.Content;
                }
            }

            return null;
        }

        public void HideAllContents()
        {
            foreach (ContentEntry entry in Contents)
            {
                if (entry != null && entry.Content != null)
                {
                    entry.Content.SetActive(false);
                }
            }
        }

        public void SetButtons(System.Collections.Generic.List<TopWoodBarButtonData> buttons)
        {
            for (int i = 0; i < ToggleButtons.Length; i++)
            {
                // A null list, or one shorter than ToggleButtons, hides the extra buttons; e.g. 2
                // entries with 3 buttons leaves button 2 inactive and skips its text and pressed
                // state.
                bool hasButton = buttons != null && i < buttons.Count;
                ToggleButtons[i].gameObject.SetActive(hasButton);
                if (!hasButton)
                {
                    continue;
                }

                if (i < ToggleButtonTexts.Length && ToggleButtonTexts[i] != null)
                {
                    ToggleButtonTexts[i].text = buttons[i].Text;
                }

                SetButtonPressed(i, buttons[i].IsPressed);
            }
        }

        public void SetButtonPressed(int buttonIndex, bool isPressed)
        {
            if (buttonIndex >= 0 && buttonIndex < ToggleButtonsPressed.Length && ToggleButtonsPressed[buttonIndex] != null)
            {
                ToggleButtonsPressed[buttonIndex].SetActive(isPressed);
            }
        }

        public void SetRibbon(TopWoodBarRibbonState state)
        {
            if (RibbonButton != null)
            {
                // Close hides the ribbon button entirely; Up and Down keep it visible and pick
                // which of the two graphics shows, hiding the other.
                RibbonButton.gameObject.SetActive(state != TopWoodBarRibbonState.Close);
            }

            if (RibbonUp != null)
            {
                RibbonUp.SetActive(state == TopWoodBarRibbonState.Up);
            }

            if (RibbonDown != null)
            {
                RibbonDown.SetActive(state == TopWoodBarRibbonState.Down);
            }
        }

        public void SetIcon(Sprite icon)
        {
            if (TopIcon != null)
            {
                TopIcon.sprite = icon;
            }
        }

        private void OnToggleButtonClicked(int buttonIndex)
        {
            if (ToggleButtonClicked != null)
            {
                ToggleButtonClicked(buttonIndex);
            }
        }

        private void OnRibbonClicked()
        {
            if (RibbonClicked != null)
            {
                RibbonClicked();
            }
        }
    }
}
