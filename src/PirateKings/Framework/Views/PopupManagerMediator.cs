namespace PirateKings.Framework.Views
{
    using System;
    using System.Collections.Generic;

    using PirateKings.Framework.DataTypes;
    using PirateKings.Framework.Services;
    using PirateKings.Framework.Signals.Popups;
    using PirateKings.GUI.Darkbackground;
    using PirateKings.Input;

    using strange.extensions.mediation.impl;

    using UnityEngine;
    using Object = UnityEngine.Object;
    using BackgroundType = PirateKings.GUI.Darkbackground.StrangeUguiDarkBackgrounds.BackgroundType;

    public class PopupManagerMediator : Mediator
    {
        #region Constants

        /// <summary>
        /// The default text message show delay
        /// </summary>
        private const float DEFAULT_SHOW_MESSAGE_DELAY = 3.0f;

        #endregion

        #region Fields

        /// <summary>
        /// Shown popup layered stack.
        /// </summary>
        private Stack<ShownPopupQueueItem> _layeredPopupsStack;

        #endregion

        #region Injects

        [Inject]
        public ICoroutineService CoroutineService { get; set; }

        /// <summary>
        /// Gets or sets the show popup request event.
        /// </summary>
        [Inject]
        public ShowPopupSignal ShowPopupSignal { get; set; }

        /// <summary>
        /// Gets or sets the popup view closed event.
        /// </summary>
        [Inject]
        public PopupClosedSignal PopupClosedSignal { get; set; }

        /// <summary>
        /// Gets or sets the show loader signal.
        /// </summary>
        [Inject]
        public ShowLoaderSignal ShowLoaderSignal { get; set; }

        /// <summary>
        /// Gets or sets the requested background show signal.
        /// </summary>
        [Inject]
        public ShowBackgroundSignal ShowBackgroundSignal { get; set; }

        /// <summary>
        /// Gets or sets the hide background signal.
        /// </summary>
        [Inject]
        public HideBackgroundSignal HideBackgroundSignal { get; set; }

        /// <summary>
        /// Gets or sets the popup closed event.
        /// </summary>
        [Inject]
        public ClosePopupRequestSignal ClosePopupRequest { get; set; }
        
        [Inject]
        public PopupManagerView View { get; set; }

        [Inject]
        public BackgroundClickedSignal BackgroundClickedSignal { get; set; }

        [Inject]
        public ShowTextMessageSignal ShowTextMessageSignal { get; set; }

        [Inject]
        public AndroidInputManager AndroidInputManager { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Event when need create or show popup
        /// </summary>
        public override void OnRegister()
        {
            this._layeredPopupsStack = new Stack<ShownPopupQueueItem>();
            this.View.BackgroundClicked -= this.OnBackgroundClicked;
            this.View.BackgroundClicked += this.OnBackgroundClicked;
            this.ShowPopupSignal.AddListener(this.OnPopupRequestReceived);
            this.PopupClosedSignal.AddListener(this.OnPopupClosed);
            this.ShowLoaderSignal.AddListener(this.OnLoaderRequested);
            this.ShowBackgroundSignal.AddListener(this.OnBackgroundRequestReceived);
            this.HideBackgroundSignal.AddListener(this.OnHideBackgroundSignalReceived);
            this.ShowTextMessageSignal.AddListener(this.OnShowTextMessageRequested);
        }

        /// <summary>
        /// Remove subscription from events
        /// </summary>
        public override void OnRemove()
        {
            this.AndroidInputManager.OnClosePopup -= this.AndroidInputManagerOnClosePopup;
            this.View.BackgroundClicked -= this.OnBackgroundClicked;
            this.ShowPopupSignal.RemoveListener(this.OnPopupRequestReceived);
            this.PopupClosedSignal.RemoveListener(this.OnPopupClosed);
            this.ShowLoaderSignal.RemoveListener(this.OnLoaderRequested);
            this.ShowBackgroundSignal.RemoveListener(this.OnBackgroundRequestReceived);
            this.HideBackgroundSignal.RemoveListener(this.OnHideBackgroundSignalReceived);
            this.ShowTextMessageSignal.RemoveListener(this.OnShowTextMessageRequested);
        }

        /// <summary>
        /// Called when [popup closed].
        /// </summary>
        /// <param name="closedPopup">The closed popup.</param>
        private void OnPopupClosed(PopupNamesType closedPopup)
        {
            this._layeredPopupsStack.Pop();
            if ( this._layeredPopupsStack.Count > 0 )
            {
                var stackItem = this._layeredPopupsStack.Peek();
                PopupData popupData = stackItem.SourceRequest.PopupData;

                this.View.DisplayBackground(popupData.RequestedBackground, popupData.DontWaitForPreviousBackgroundHide, popupData.IsFxPopup, true);                
            }
            else
            {
                this.AndroidInputManager.OnClosePopup -= this.AndroidInputManagerOnClosePopup;
                this.View.HideBackground();
            }
        }

        /// <summary>
        /// Called when [view show popup request].
        /// </summary>
        /// <param name="request">Data.</param>
        private void OnPopupRequestReceived(ShowPopupRequest request)
        {
            bool popupAlreadyExistsInCloseQueue = this.IsPopupPresentInShownQueue(request.PopupName);

            if ( popupAlreadyExistsInCloseQueue && request.PopupData.PopupExistsBehaviour == PopupExistsBehaviour.DontShowNew )
            {
                return;
            } else
            {
                this.ShowBackgroundSignal.Dispatch(request.PopupData.RequestedBackground, request.PopupData.DontWaitForPreviousBackgroundHide, request.PopupData.IsFxPopup);
                this.AndroidInputManager.OnClosePopup -= this.AndroidInputManagerOnClosePopup;
                this.AndroidInputManager.OnClosePopup += this.AndroidInputManagerOnClosePopup;
            }

            var item = this.CreateShownItem(request);

            this._layeredPopupsStack.Push(item);
        }

       
        /// <summary>
        /// Called when [main menu loader requested].
        /// </summary>
        /// <param name="show">if set to <c>true</c> [show].</param>
        private void OnLoaderRequested(bool show)
        {
            if ( show )
            {
                this.View.ShowLoader();
            }
            else
            {
                this.View.HideLoader();
            }
        }

        /// <summary>
        /// Called when [requested background show].
        /// </summary>
        /// <param name="backgroundName">Name of the background.</param>
        private void OnBackgroundRequestReceived(BackgroundType backgroundName, bool dontWaitForPreviousBackgroundHide, bool isFxBackground)
        {
            this.View.DisplayBackground(backgroundName, dontWaitForPreviousBackgroundHide, isFxBackground, false);
        }

        /// <summary>
        /// Called when [hide background signal receive].
        /// </summary>
        private void OnHideBackgroundSignalReceived()
        {
            this.View.HideBackground();
        }
        
        /// <summary>
        /// Called when [show text message requested].
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="disableInput">if set to <c>true</c> [disable input].</param>
        /// <param name="delay">The delay.</param>
        private void OnShowTextMessageRequested(string message, bool disableInput, float delay)
        {
            if (delay <= 0)
            {
                delay = DEFAULT_SHOW_MESSAGE_DELAY;
            }

            if (this.View.IsTextMessageVisible)
            {
                return;
            }

            this.View.ShowTextMessage(message);

            CoroutineService.WaitFor(() => { this.View.HideTextMessage(); }, delay);
        }

        private bool AndroidInputManagerOnClosePopup()
        {
            ShownPopupQueueItem item = this._layeredPopupsStack.Peek();
            this.ClosePopupRequest.Dispatch(item.PopupName);
            PopupManager.IsPopupOpened = false;
            return true;
        }
        
        /// <summary>
        /// Handles background clicking and re-dispatches click signal.
        /// </summary>
        /// <param name="backgroundType">Clicked background type.</param>
        private void OnBackgroundClicked(BackgroundType backgroundType)
        {
            this.BackgroundClickedSignal.Dispatch(backgroundType);
        }

        /// <summary>
        /// Instantiates the requested popup and wraps it in a shown item.
        /// </summary>
        /// <returns>The shown popup item.</returns>
        /// <param name="request">Request.</param>
        private ShownPopupQueueItem CreateShownItem(ShowPopupRequest request)
        {
            PopupNamesType popupName = request.PopupName;
            PopupNameTypeToPrefab instantiateData = this.View.GetPopupIntantiateData(popupName);

            GameObject popupGameObject = Object.Instantiate(instantiateData.PrefabObject) as GameObject;
            popupGameObject.transform.SetParent(instantiateData.PopupLayer, false);

            var item = new ShownPopupQueueItem(popupName, request, popupGameObject);
            return item;
        }

        /// <summary>
        /// Checks if popup of specific type present in shown popups queue
        /// </summary>
        /// <returns><c>true</c>, if popup present in shown queue, <c>false</c> otherwise.</returns>
        /// <param name="popupName">Popup name.</param>
        private bool IsPopupPresentInShownQueue(PopupNamesType popupName)
        {
            bool isPresent = false;
            foreach (ShownPopupQueueItem item in this._layeredPopupsStack)
            {
                if ( item.PopupName == popupName)
                {
                    isPresent = true;
                    break;
                }
            }
            return isPresent;
        }

        #endregion

        #region Nested type: ShownPopupQueueItem

        private class ShownPopupQueueItem
        {
            public ShownPopupQueueItem(PopupNamesType name, ShowPopupRequest sourceRequest, GameObject popupGameObject)
            {
                this.PopupName = name;
                this.SourceRequest = sourceRequest;
                this.PopupGameObject = popupGameObject;
            }

            public PopupNamesType PopupName { get; private set; }

            public ShowPopupRequest SourceRequest { get; private set; }

            public GameObject PopupGameObject { get; private set; }
        }

        #endregion
    }
}
