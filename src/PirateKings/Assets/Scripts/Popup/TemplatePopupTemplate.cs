using UnityEngine;

namespace PirateKings.Assets.Scripts.Popup
{
    /// <summary>
    /// A popup made from a template: a root with named elements (title and message texts, buttons) that a
    /// TemplatePopup.TemplatePopupConfig fills in.
    /// </summary>
    public class TemplatePopupTemplate : MonoBehaviour
    {
        /// <summary>
        /// The element with this name under the popup (at any depth), or null when the template has none.
        /// </summary>
        public GameObject TryGetElement(string elementName)
        {
            Transform element = FindInChildren(transform, elementName);
            return element == null ? null : element.gameObject;
        }

        /// <summary>
        /// Closes the popup.
        /// </summary>
        public void Close()
        {
            Destroy(gameObject);
        }

        private static Transform FindInChildren(Transform parent, string elementName)
        {
            for (int i = 0; i < parent.childCount; i++)
            {
                Transform child = parent.GetChild(i);
                if (child.name == elementName)
                {
                    return child;
                }

                Transform found = FindInChildren(child, elementName);
                if (found != null)
                {
                    return found;
                }
            }

            return null;
        }
    }
}
