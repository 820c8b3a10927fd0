using PirateKings.Framework.DataTypes;
using PirateKings.Framework.Signals.Popups;
using PirateKings.Framework.Views;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace PirateKings.Framework.Mediators
{
    /// <summary>
    /// Base of the popup mediators: gets the data the popup was shown with, answers the close requests of its popup
    /// (Android back, RequestPopupClose) and closes the popup view, telling the popup manager it closed.
    /// </summary>
    /// <typeparam name="TData">The data the popup is shown with.</typeparam>
    public class BasePopupMediator<TData> : Mediator where TData : PopupData
    {
        private bool _isClosed;
        private bool _isRegistering;

        [Inject]
        public TData PopupData { get; set; }

        [Inject]
        public ClosePopupRequestSignal ClosePopupRequestSignal { get; set; }

        [Inject]
        public PopupClosedSignal PopupClosedSignal { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();
            ClosePopupRequestSignal.AddListener(OnClosePopupRequest);
            _isRegistering = true;
            Initialize();
            _isRegistering = false;
        }

        public override void OnRemove()
        {
            base.OnRemove();
            ClosePopupRequestSignal.RemoveListener(OnClosePopupRequest);
            Remove();
        }

        public override void OnEnabled()
        {
            base.OnEnabled();
        }

        public override void OnDisabled()
        {
            base.OnDisabled();
        }

        /// <summary>
        /// Called when the popup is registered: subscribe to the view and fill it.
        /// </summary>
        protected virtual void Initialize()
        {
        }

        /// <summary>
        /// Called when the popup is removed: unsubscribe.
        /// </summary>
        protected virtual void Remove()
        {
        }

        /// <summary>
        /// Called when someone asked to close this popup; closes the view unless overridden.
        /// </summary>
        protected virtual void ClosePopupRequested()
        {
            var view = GetComponent<BasePopupView>();
            if (view != null)
            {
                CloseView(view);
            }
        }

        /// <summary>
        /// Destroys the popup view and reports the popup closed.
        /// </summary>
        protected void CloseView(BasePopupView view)
        {
            if (_isClosed)
            {
                return;
            }
            if (_isRegistering)
            {
                // closed as it is made (its data says there is nothing to show): once the popup manager has taken it in
                StartCoroutine(CloseAfterRegistering(view));
                return;
            }
            _isClosed = true;

            PopupNamesType popupName = PopupData != null ? PopupData.PopupName : default(PopupNamesType);
            Debugger.Log("Closing popup " + popupName);

            if (view != null)
            {
                Object.Destroy(view.gameObject);
            }

            PopupClosedSignal.Dispatch(popupName);
        }

        private System.Collections.IEnumerator CloseAfterRegistering(BasePopupView view)
        {
            yield return null;
            CloseView(view);
        }

        private void OnClosePopupRequest(PopupNamesType popupName)
        {
            if (_isClosed || PopupData == null || PopupData.PopupName != popupName)
            {
                return;
            }
            ClosePopupRequested();
        }
    }
}
