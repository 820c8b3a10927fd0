using System;
using JellyTools.Extensions;
using strange.extensions.mediation.impl;

namespace PirateKings.Framework.Views
{
    /// <summary>
    /// Base of the popup views shown by the popup manager: reports the close click and the end of the show animation
    /// to its mediator.
    /// </summary>
    public class BasePopupView : View
    {
        public event Action CloseClicked;
        public event Action PopupShow;

        protected override void Awake()
        {
            base.Awake();
        }

        protected override void Start()
        {
            base.Start();
        }

        public void ReportCloseClicked()
        {
            CloseClicked.SafeInvoke();
        }

        public void ReportPopupShown()
        {
            PopupShow.SafeInvoke();
        }
    }
}
