/*
 * Immutable payload for a popup carrying a lock flag, an unlock message, an ignition time and a
 * close callback, all fixed in the constructor. The implicit base call gives the PopupData
 * defaults: DontShowNew, the popup background and no FX.
 */
using System;

using PirateKings.Framework.ScriptableObjectTypes;

namespace PirateKings.Framework.DataTypes
{
    public class AutoSpinTutorialPopupData : PopupData
    {
        public Action CloseCallback { get; private set; }
        public bool IsLocked { get; private set; }
        public string UnlockMessage { get; private set; }
        public int IgnitionTime { get; private set; }
        public AutoSpinTutorialPopupData(bool isLocked, string unlockMessage, int ignitionTime, Action closeCallback)
        {
            IsLocked = isLocked;
            UnlockMessage = unlockMessage;
            IgnitionTime = ignitionTime;
            CloseCallback = closeCallback;
        }
    }
}
