using System;
using PirateKings.Framework.DataTypes;
using PirateKings.Framework.Signals.Popups;
using PirateKings.GUI.Darkbackground;
using strange.extensions.injector.api;

namespace PirateKings.Framework.Services
{
    /// <summary>
    /// The popup manager: names the popup's data, makes it the data the popup's mediator gets injected with and asks
    /// the popup manager view (through its signals) to show the popup, background, loader or text message.
    /// </summary>
    public class PopupManager : IPopupManager
    {
        private int _openedPopupsCount;

        /// <summary>
        /// Whether a popup is open.
        /// </summary>
        public static bool IsPopupOpened { get; set; }

        [Inject]
        public ICrossContextInjectionBinder InjectionBinder { get; set; }

        [Inject]
        public ShowPopupSignal ShowPopupSignal { get; set; }

        [Inject]
        public PopupClosedSignal PopupClosedSignal { get; set; }

        [Inject]
        public ClosePopupRequestSignal ClosePopupRequestSignal { get; set; }

        [Inject]
        public ShowLoaderSignal ShowLoaderSignal { get; set; }

        [Inject]
        public ShowBackgroundSignal ShowBackgroundSignal { get; set; }

        [Inject]
        public HideBackgroundSignal HideBackgroundSignal { get; set; }

        [Inject]
        public ShowTextMessageSignal ShowTextMessageSignal { get; set; }

        public PopupNamesType LastOpenedPopup { get; private set; }

        [PostConstruct]
        public void PostConstruct()
        {
            // a new game's popup manager: no popup is open yet (the flag is static)
            IsPopupOpened = false;
            PopupClosedSignal.AddListener(OnPopupClosed);
        }

        public void ShowPopup(PopupNamesType popupName)
        {
            ShowPopup(popupName, null);
        }

        public void ShowPopup(PopupNamesType popupName, PopupData popupData)
        {
            if (popupData == null)
            {
                popupData = new EmptyPopupData();
            }
            popupData.SetPopupName(popupName);

            // the popup's mediator is injected with its data
            Type dataType = popupData.GetType();
            InjectionBinder.Unbind(dataType, null);
            InjectionBinder.Bind(dataType).ToValue(popupData).CrossContext();

            Debugger.Log("PopupManager showing popup " + popupName);
            LastOpenedPopup = popupName;
            IsPopupOpened = true;
            _openedPopupsCount++;

            ShowPopupSignal.Dispatch(new ShowPopupRequest(popupName, popupData));
        }

        public void RequestPopupClose(PopupNamesType popupName)
        {
            ClosePopupRequestSignal.Dispatch(popupName);
        }

        public void ShowLoader()
        {
            ShowLoaderSignal.Dispatch(true);
        }

        public void HideLoader()
        {
            ShowLoaderSignal.Dispatch(false);
        }

        public void ShowBackground(StrangeUguiDarkBackgrounds.BackgroundType backgroundType)
        {
            ShowBackgroundSignal.Dispatch(backgroundType, false, false);
        }

        public void HideBackground()
        {
            HideBackgroundSignal.Dispatch();
        }

        public void ShowTextMessage(string message, bool disableInput, float delay = 0f)
        {
            ShowTextMessageSignal.Dispatch(message, disableInput, delay);
        }

        private void OnPopupClosed(PopupNamesType popupName)
        {
            _openedPopupsCount = Math.Max(0, _openedPopupsCount - 1);
            IsPopupOpened = _openedPopupsCount > 0;
        }
    }
}
