/*
 * Two-button popup: cancel reports a close through the base popup, while disconnect only raises
 * DisconnectClicked and does not close the popup itself.
 */
using System;
using JellyTools.Extensions;
using PirateKings.Framework.Views;

namespace PirateKings.Assets.Scripts.Framework.Views.Popups
{
    public class FacebookDisconnectPopupView : BasePopupView
    {
        public event Action DisconnectClicked;
        
        public void CancelButtonClicked()
        {
            ReportCloseClicked();
        }

        public void DisconnectButtonClicked()
        {
            DisconnectClicked.SafeInvoke();
        }
    }
}
