/*
 * Describes a popup as data and then applies it to a TemplatePopupTemplate. SetText and SetButton
 * record entries by element name and return the config for chaining. ApplyToPopup looks each name
 * up among the popup's descendants and writes texts into their Text components. It hides the OK
 * and Cancel elements that have no button entry, wires each configured button and then activates
 * the popup. A press closes the popup unless the button keeps it open, then runs the button's
 * action; a button with a delay is enabled by a coroutine on the popup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace PirateKings.Assets.Scripts.Popup
{
    /// <summary>
    /// The element names of a template popup, and the config that fills a popup in.
    /// </summary>
    public static class TemplatePopup
    {
        public const string TITLE_ELEMENT = "Title";
        public const string MESSAGE_ELEMENT = "Message";
        public const string OK_BUTTON_ELEMENT = "OkButton";
        public const string CANCEL_BUTTON_ELEMENT = "CancelButton";
        /// <summary>
        /// The name of the label child that plain popups give their buttons. ApplyToButton finds a
        /// label by its Text component instead, so a template's label may have any name.
        /// </summary>
        public const string BUTTON_LABEL_ELEMENT = "Label";

        /// <summary>
        /// What a popup shows: texts by element name, and buttons by element name with their label and action.
        /// A button closes the popup before its action runs, unless it keeps the popup open; a button may wait
        /// a number of seconds before it can be pressed.
        /// </summary>
        public class TemplatePopupConfig
        {
            private class ButtonConfig
            {
                public string Label;
                public Action OnClick;
                public bool KeepsPopupOpen;
                public float EnableAfterSeconds;
            }

            private readonly Dictionary<string, string> _texts = new Dictionary<string, string>();
            private readonly Dictionary<string, ButtonConfig> _buttons = new Dictionary<string, ButtonConfig>();

            public TemplatePopupConfig SetText(string elementName, string text)
            {
                // The indexer replaces an earlier text for the same element, so the last call
                // wins.
                _texts[elementName] = text;
                return this;
            }

            public TemplatePopupConfig SetButton(string elementName, string label, Action onClick, bool keepsPopupOpen = false, float enableAfterSeconds = 0f)
            {
                // A second SetButton for the same element replaces the whole earlier button entry.
                _buttons[elementName] = new ButtonConfig
                {
                    Label = label,
                    OnClick = onClick,
                    KeepsPopupOpen = keepsPopupOpen,
                    EnableAfterSeconds = enableAfterSeconds
                };
                return this;
            }

            /// <summary>
            /// Fills the popup in: texts, button labels and actions; elements the config doesn't name are hidden
            /// when they are buttons.
            /// </summary>
            public void ApplyToPopup(TemplatePopupTemplate popup)
            {
                if (popup == null)
                {
                    return;
                }

                foreach (KeyValuePair<string, string> text in _texts)
                {
                    // Elements the popup lacks are skipped, and so are elements without a Text
                    // component (see SetElementText).
                    GameObject element = popup.TryGetElement(text.Key);
                    if (element != null)
                    {
                        SetElementText(element, text.Value);
                    }
                }

                // Only these two are hidden, and before the loop, so ApplyToButton can reactivate
                // the configured ones; other unconfigured buttons keep their state.
                HideButtonIfNotConfigured(popup, OK_BUTTON_ELEMENT);
                HideButtonIfNotConfigured(popup, CANCEL_BUTTON_ELEMENT);

                foreach (KeyValuePair<string, ButtonConfig> buttonConfig in _buttons)
                {
                    GameObject element = popup.TryGetElement(buttonConfig.Key);
                    // A config entry is ignored when its element is missing or has no Button
                    // component.
                    Button button = element == null ? null : element.GetComponent<Button>();
                    if (button == null)
                    {
                        continue;
                    }

                    ApplyToButton(popup, button, buttonConfig.Value);
                }

                // The popup is shown only after all its elements have been filled in.
                popup.gameObject.SetActive(true);
            }

            private void HideButtonIfNotConfigured(TemplatePopupTemplate popup, string elementName)
            {
                GameObject element = popup.TryGetElement(elementName);
                if (element != null && !_buttons.ContainsKey(elementName))
                {
                    element.SetActive(false);
                }
            }

            private static void ApplyToButton(TemplatePopupTemplate popup, Button button, ButtonConfig config)
            {
                button.gameObject.SetActive(true);

                // This finds a Text on the button or on any child. A null label leaves the
                // template's own text.
                Text label = button.GetComponentInChildren<Text>();
                if (label != null && config.Label != null)
                {
                    label.text = config.Label;
                }

                // Old listeners are cleared so that applying a config twice does not make one
                // press run two actions.
                button.onClick.RemoveAllListeners();
                button.onClick.AddListener(() =>
                {
                    // Close comes before the action, so the action can already load the next
                    // popup. A keep-open button, like the update button, leaves the popup up.
                    if (!config.KeepsPopupOpen)
                    {
                        popup.Close();
                    }

                    if (config.OnClick != null)
                    {
                        config.OnClick();
                    }
                });

                // With 5 seconds the button is inert for 5 seconds. The coroutine runs on the
                // popup, so it ends if the popup is destroyed first.
                if (config.EnableAfterSeconds > 0f)
                {
                    button.interactable = false;
                    popup.StartCoroutine(EnableButtonAfter(button, config.EnableAfterSeconds));
                }
                else
                {
                    button.interactable = true;
                }
            }

            private static IEnumerator EnableButtonAfter(Button button, float seconds)
            {
                yield return new WaitForSeconds(seconds);
                // The button may have been destroyed during the wait; Unity's null check covers
                // that.
                if (button != null)
                {
                    button.interactable = true;
                }
            }

            private static void SetElementText(GameObject element, string text)
            {
                Text uiText = element.GetComponent<Text>();
                if (uiText != null)
                {
                    uiText.text = text;
                }
            }
        }
    }
}
