using System;
using System.Collections.Generic;

namespace PirateKings.Assets.Scripts.Managers
{
    /// <summary>
    /// Local notifications the game schedules on the device: kept here in time order; the device's own notification
    /// centre is not part of this run, so nothing is shown when one falls due.
    /// </summary>
    public class ClientSideNotifications : IClientSideNotifications
    {
        private readonly List<KeyValuePair<DateTime, string>> _notifications = new List<KeyValuePair<DateTime, string>>();

        public bool IsEnabled { get; set; }

        public ClientSideNotifications()
        {
            IsEnabled = true;
        }

        public void RegisterNotification(string message, string pushId, DateTime when, bool isDisableRecalculation = false)
        {
            if (!IsEnabled)
            {
                return;
            }

            _notifications.Add(new KeyValuePair<DateTime, string>(when, message));
            if (!isDisableRecalculation)
            {
                RecalculateLocalNotifications();
            }
        }

        public void ClearNotifications()
        {
            _notifications.Clear();
        }

        public void RecalculateLocalNotifications()
        {
            _notifications.RemoveAll(n => n.Key <= DateTime.Now);
            _notifications.Sort((a, b) => a.Key.CompareTo(b.Key));
        }
    }
}
