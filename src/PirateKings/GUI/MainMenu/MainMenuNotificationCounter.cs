using UnityEngine;
using UnityEngine.UI;

namespace PirateKings.GUI.MainMenu
{
    /// <summary>
    /// The notification badge of a side-menu button: shows how many things wait there, hidden when none do.
    /// </summary>
    public class MainMenuNotificationCounter : MonoBehaviour
    {
        public GameObject Badge;
        public Text CountText;

        public int NotificationsCount { get; private set; }

        public void SetNotificationsCount(int count)
        {
            NotificationsCount = Mathf.Max(0, count);

            if (Badge != null)
            {
                Badge.SetActive(NotificationsCount > 0);
            }

            if (CountText != null)
            {
                CountText.text = NotificationsCount.ToString();
            }
        }
    }
}
