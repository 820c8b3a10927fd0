/*
 * Schedules local notifications from a message, a push id and a time. It can also clear them,
 * recalculate them, or be switched on and off through IsEnabled.
 */
using System;
using UnityEngine;

namespace PirateKings.Assets.Scripts.Managers
{
    public interface IClientSideNotifications
    {
        void RegisterNotification(string message, string pushId, DateTime when, bool isDisableRecalculation = false);
        void ClearNotifications();
        void RecalculateLocalNotifications();

        bool IsEnabled { get; set; }
    }
}
