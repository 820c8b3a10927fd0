/*
 * Drives the gifting nav button. It shows a new-gifts marker from the gifting manager's
 * HasNewGifts reactive value. When tapped, it writes a trace entry, dispatches
 * OpenGiftingViewSignal and records the nav button as the gift-open trigger for analytics. The
 * view click handler and the UniRx subscription are both set up in OnRegister and released in
 * OnRemove, so they last for the mediator's whole life rather than for each enable.
 */
using System;
using UniRx;
using JellyTools;
using PirateKings.Managers.Gifting;
using PirateKings.Managers.Analytics;
using PirateKings.Facebook;
using PirateKings.Framework.Views.Gifting;
using PirateKings.Utils;
using PirateKings.Game.Events;
using PirateKings.Framework.Signals.Gifting;
using strange.extensions.mediation.impl;

namespace PirateKings.Framework.Mediators.Gifting
{
    public class GiftingIndicatorMediator : Mediator
    {
        /// <summary>
        /// Sent as the payload of OpenGiftingViewSignal on every click.
        /// </summary>
        private const string ANALYTICS_TRIGGER_NAME = "GiftingIndicator";
        private IDisposable _hasNewSubscription;

		[Inject]
		public IGiftingManager GiftingManager { get; set; }
		
		[Inject]
		public OpenGiftingViewSignal OpenGiftingViewSignal { get; set; }

        [Inject]
        public GiftingIndicatorView View { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();

            SubscribeToViewEvents();
            SubscribeToGiftingEvents();

            // Applies the current value once right after subscribing, so the marker is set without
            // waiting for a change.
            SetInitialState();
        }

        private void SetInitialState()
        {
            var hasNewGifts = GiftingManager.HasNewGifts;
			// HasNewGifts is nullable here; a missing value counts as false and shows as no new
			// gifts.
			var hasNewGitfsValue = hasNewGifts.HasValue && hasNewGifts.Value;
            OnHasNewGiftsChanged(hasNewGitfsValue);
        }

        public override void OnRemove()
        {
            base.OnRemove();

            UnsubscribeFromViewEvents();
            UnsubscribeFromGiftingEvents();
        }

        private void SubscribeToViewEvents()
        {
            View.Clicked -= OnIndicatorClicked;
            View.Clicked += OnIndicatorClicked;
        }

		private void UnsubscribeFromViewEvents()
		{
            View.Clicked -= OnIndicatorClicked;
		}

        private void SubscribeToGiftingEvents()
        {
            _hasNewSubscription = GiftingManager.HasNewGifts.Subscribe(OnHasNewGiftsChanged);
        }

        private void UnsubscribeFromGiftingEvents()
        {
            // The null-conditional dispose lets OnRemove run even when no subscription was made.
            _hasNewSubscription?.Dispose();
        }

        private void OnHasNewGiftsChanged(bool hasNewGifts)
        {
            View.SetHasNewGifts(hasNewGifts);
        }

        private void OnIndicatorClicked()
        {
            TraceLogGiftingClicked();

            OpenGiftingViewSignal.Dispatch(ANALYTICS_TRIGGER_NAME);

            // GiftOpenTrigger is assigned only after Dispatch returns, so anything reading it
            // during the dispatch sees the earlier value.
            AnalyticsManager.GiftOpenTrigger = GiftOpenTriggerType.NavButtonGift;
		}

        private static void TraceLogGiftingClicked()
        {
            JellyServiceLocator.TraceLogManager.WriteEntry("Gifting nav button clicked", "Main");
        }
    }
}
