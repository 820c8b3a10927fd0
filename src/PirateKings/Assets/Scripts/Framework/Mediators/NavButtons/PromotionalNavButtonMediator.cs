/*
 * Sets up the promo nav button when the mediator registers. The button starts disabled. Only when
 * the promo service has nav icon data with an image URL is that image loaded through the file
 * cache, with a 5 second timeout. On success the texture becomes the button's sprite and the timer
 * is started or hidden. Every outcome is reported through IsInitialized and the Initialized event,
 * and a click dispatches the promo popup signal.
 */
using System;
using Assets.Scripts.Web_Service.ServerObjects;
using JellyTools;
using JellyTools.Extensions;
using PirateKings.Assets.Scripts.Framework.Views.NavButtons;
using PirateKings.Framework.DataTypes;
using PirateKings.Framework.Services;
using PirateKings.Framework.Signals.Popups;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace PirateKings.Assets.Scripts.Framework.Mediators.NavButtons
{
    /// <summary>
    /// The promo nav button (the CRM sale icon): loads its image from the login's navigation icon data, shows its
    /// timer, and on click shows the promo popup it advertises.
    /// </summary>
    public class PromotionalNavButtonMediator : Mediator
    {
        private const float IMAGE_LOAD_TIMEOUT_SECONDS = 5f;

        [Inject]
        public PromotionalNavButtonView View { get; set; }

        [Inject]
        public IPromoService PromoService { get; set; }

        [Inject]
        public ShowPromoPopupSignal ShowPromoPopupSignal { get; set; }

        public event Action<bool> Initialized;

        public bool IsInitialized { get; private set; }

        public override void OnRegister()
        {
            View.ButtonClicked -= OnButtonClicked;
            View.ButtonClicked += OnButtonClicked;
            View.DisableButton();

            NavigationIconData navButtonData = PromoService.NavButtonData;
            if (navButtonData == null || string.IsNullOrEmpty(navButtonData.ContentImageURL))
            {
                // This is reported synchronously inside OnRegister, so a listener attached after
                // registration misses the event and must read IsInitialized.
                ReportInitialized(false);
                return;
            }

            // The load runs as a coroutine on this mediator, and OnImageLoaded receives the
            // texture and whether the load succeeded.
            StartCoroutine(JellyServiceLocator.FileCacheManager.GetTexture(navButtonData.ContentImageURL, OnImageLoaded, IMAGE_LOAD_TIMEOUT_SECONDS));
        }

        public override void OnRemove()
        {
            View.ButtonClicked -= OnButtonClicked;
        }

        public void Show()
        {
            View.Show();
        }

        private void OnImageLoaded(Texture2D texture, bool isSuccess)
        {
            if (!isSuccess || texture == null)
            {
                Debugger.Log("Promo nav button: failed to load its image", Debugger.LogLevelType.Error);
                ReportInitialized(false);
                return;
            }

            // The sprite covers the whole texture and pivots on its center.
            View.SetImage(Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f)));

            // The service's nav data is read again at callback time, so the timer uses the data
            // current when the image arrives.
            NavigationIconData navButtonData = PromoService.NavButtonData;
            // The timer is shown only when the data enables it and time is left; zero or negative
            // time hides it.
            if (navButtonData.TimerEnabled && navButtonData.RemainingTimeInSec > 0)
            {
                View.InitializeTimer(navButtonData.RemainingTimeInSec);
            }
            else
            {
                View.HideTimers();
            }

            ReportInitialized(true);
        }

        private void ReportInitialized(bool isSuccess)
        {
            // Set before the event is raised, so handlers that read IsInitialized see the reported
            // result.
            IsInitialized = isSuccess;
            Initialized.SafeInvoke(isSuccess);
        }

        private void OnButtonClicked()
        {
            // PopupA is chosen whenever its source data exists, otherwise PopupB.
            PromoPopupSerialNumberType popupToShow = PromoService.SourceDataPopupA != null
                ? PromoPopupSerialNumberType.PopupA
                : PromoPopupSerialNumberType.PopupB;

            // The settings are written onto the injected signal instance just before it is
            // dispatched, so they stay on it for the next dispatch.
            ShowPromoPopupSignal.Trigger = PromoPopupTriggerType.NavButton;
            ShowPromoPopupSignal.PopupToShow = popupToShow;
            ShowPromoPopupSignal.TriggeredByNavButon = true;
            ShowPromoPopupSignal.Dispatch();
        }
    }
}
