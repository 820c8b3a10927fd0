/*
 * Makes one popup at a time for a PopupTemplateType. LoadPopupTemplate closes the popup still
 * open, then looks for a prefab registered for the type. It instantiates that prefab, or builds a
 * plain popup from code, under the given parent or this manager. It names the popup after the type
 * and records it as CurrentPopup. The caller then fills it in with a TemplatePopupConfig. A plain
 * popup has Title and Message texts and an OK button, plus a Cancel button for the Facebook types
 * only.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace PirateKings.Assets.Scripts.Popup
{
    /// <summary>
    /// Makes the preloader's popups (Facebook errors, connection retry, update the game) from their templates.
    /// A type without a template prefab gets a plain popup with the standard elements.
    /// </summary>
    public class TemplatePopupManager : MonoBehaviour
    {
        public enum PopupTemplateType
        {
            FbConnectFailMobile,
            FbPermissionFailMobile,
            RetryConnectionMobile,
            UpdateClient
        }

        [Serializable]
        public class PopupTemplateEntry
        {
            public PopupTemplateType Type;
            public TemplatePopupTemplate Template;
        }

        /// <summary>
        /// These are set in the inspector. When several entries share a type, GetTemplate uses the
        /// first one that has a template.
        /// </summary>
        [SerializeField]
        private PopupTemplateEntry[] _popupTemplates = new PopupTemplateEntry[0];

        /// <summary>
        /// The popup currently shown (null when none).
        /// </summary>
        public TemplatePopupTemplate CurrentPopup { get; private set; }

        /// <summary>
        /// Makes a popup of this type under parent (under this manager when null); a popup still open is closed first.
        /// </summary>
        public TemplatePopupTemplate LoadPopupTemplate(PopupTemplateType popupTemplateType, Transform parent)
        {
            // Close destroys the previous popup's object, so only one popup is held at a time.
            if (CurrentPopup != null)
            {
                CurrentPopup.Close();
            }

            // A null parent places the popup under this manager's transform.
            Transform popupParent = parent != null ? parent : transform;
            TemplatePopupTemplate template = GetTemplate(popupTemplateType);

            TemplatePopupTemplate popup;
            if (template != null)
            {
                popup = Instantiate(template);
                // Passing false keeps the prefab's local layout instead of its world position.
                popup.transform.SetParent(popupParent, false);
            }
            else
            {
                popup = CreatePlainPopup(popupTemplateType, popupParent);
            }

            // For example, the name becomes "UpdateClient".
            popup.name = popupTemplateType.ToString();
            CurrentPopup = popup;
            Debugger.Log("TemplatePopupManager: showing popup " + popupTemplateType);
            return popup;
        }

        private TemplatePopupTemplate GetTemplate(PopupTemplateType popupTemplateType)
        {
            if (_popupTemplates == null)
            {
                return null;
            }

            foreach (PopupTemplateEntry entry in _popupTemplates)
            {
                // Null entries and entries without a template are skipped, so the type falls back
                // to a plain popup.
                if (entry != null && entry.Type == popupTemplateType && entry.Template != null)
                {
                    return entry.Template;
                }
            }

            return null;
        }

        private static TemplatePopupTemplate CreatePlainPopup(PopupTemplateType popupTemplateType, Transform parent)
        {
            var root = new GameObject(popupTemplateType.ToString());
            root.transform.SetParent(parent, false);

            AddElement<Text>(root, TemplatePopup.TITLE_ELEMENT);
            AddElement<Text>(root, TemplatePopup.MESSAGE_ELEMENT);
            AddButton(root, TemplatePopup.OK_BUTTON_ELEMENT);
            // UpdateClient and RetryConnectionMobile get an OK button only; both Facebook types
            // also get Cancel.
            if (popupTemplateType != PopupTemplateType.UpdateClient && popupTemplateType != PopupTemplateType.RetryConnectionMobile)
            {
                AddButton(root, TemplatePopup.CANCEL_BUTTON_ELEMENT);
            }

            // The component is added after the elements exist. TryGetElement finds them by name,
            // at any depth.
            return root.AddComponent<TemplatePopupTemplate>();
        }

        private static T AddElement<T>(GameObject root, string elementName) where T : Component
        {
            var element = new GameObject(elementName);
            element.transform.SetParent(root.transform, false);
            return element.AddComponent<T>();
        }

        private static void AddButton(GameObject root, string elementName)
        {
            var button = AddElement<Button>(root, elementName);
            // This child carries the Text that ApplyToButton finds under the button and labels.
            var label = new GameObject(TemplatePopup.BUTTON_LABEL_ELEMENT);
            label.transform.SetParent(button.transform, false);
            label.AddComponent<Text>();
        }
    }
}
