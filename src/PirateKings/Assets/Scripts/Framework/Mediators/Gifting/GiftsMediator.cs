/*
 * Runs the gifts screen inside the top wood bar and switches its content between the tabs chosen
 * by the wood bar buttons. On enable it subscribes to the wood bar and the gifting bus, shows the
 * Collect content with its toggle selected, and logs analytics. On disable it unsubscribes and
 * reports the screen closed. A button id is cast straight to GiftsViewContentType, so the button
 * ids and the enum values must match. Content switches run as coroutines that lock input while the
 * old content hides and the new content shows.
 */
using System.Collections;
using PirateKings.Assets.Scripts.Framework.Signals.InviteMaties;
using PirateKings.Assets.Scripts.GUI.TopWoodBar.Gifts;
using PirateKings.Assets.Scripts.GUI.TopWoodBar;
using PirateKings.Framework.Services;
using UnityEngine;
using UniRx;
using PirateKings.Utils;
using PirateKings.Managers.Gifting;
using PirateKings.Assets.Scripts.Framework.Views.Gifting;
using PirateKings.Framework.Configs;
using PirateKings.Input;
using PirateKings.Game.Events;
using PirateKings.Managers.Analytics;
using PirateKings.Network;
using strange.extensions.mediation.impl;

namespace PirateKings.Assets.Scripts.Framework.Mediators.Gifting
{
    public class GiftsMediator : Mediator
    {
		[Inject]
		public ITopWoodBar TopWoodBar { get; set; }

		[Inject]
		public GiftsView View { get; set; }

		[Inject] 
		public IGiftingManager GiftingManager { get; set; }
		
		[Inject]
		public ILegacyInputManager InputManager { get; set; }
		
		[Inject]
		public AudioManager AudioManager { get; set; }

		[Inject]
		public IGiftingEventBus GiftingEventBus { get; set; }

        /// <summary>
        /// Holds the tab that is shown or being switched to. It is set before the switch coroutine
        /// starts, so a second click on the same tab during the animation is ignored.
        /// </summary>
        private GiftsViewContentType _giftsViewContentType;
		/// <summary>
		/// The lock taken at the start of a content switch and released with the same object at its
		/// end.
		/// </summary>
		private InputLockObject _inputLock;

        public override void OnEnabled()
        {
            base.OnEnabled();

			SubscribeToTopWoodBarEvents();
			SubscribeToGiftingEventBus();
			ShowView();
            AnalyticsManager.LogGiftScreenOpen();
			AnalyticsManager.SetNumOfGiftableFriends(GiftingManager.GetAllFriends());
        }

        public override void OnDisabled()
        {
            base.OnDisabled();

			UnSubscribeFromTopWoodBarEvents();
			UnSubscribeFromGiftingEventBus();
            GiftingEventBus.ReportGiftsScreenClosed();
        }

        private void ShowView()
        {
            View.SetContent(GiftsViewContentType.Collect);
            StartCoroutine(View.ShowContent());
			// The toggle index is the enum value, the same mapping that TopWoodBarButtonClicked
			// casts back from.
			TopWoodBar.SetToggleButton((int)GiftsViewContentType.Collect, true);
            _giftsViewContentType = GiftsViewContentType.Collect;
        }

        private void SubscribeToTopWoodBarEvents()
        {
            TopWoodBar.WoodbarButtonClicked -= TopWoodBarButtonClicked;
            TopWoodBar.WoodbarButtonClicked += TopWoodBarButtonClicked;
		}
		
    	private void TopWoodBarButtonClicked(int buttonId)
    	{
    		// Example: a button id equal to (int)Collect while Collect is current does nothing;
    		// any other id starts a hide-then-show switch.
    		var requestedContent = (GiftsViewContentType)buttonId;
    		if (_giftsViewContentType != requestedContent)
    		{
                _giftsViewContentType = requestedContent;
				StartCoroutine(SwitchContent(requestedContent));
    		}
        }

        private IEnumerator SwitchContent(GiftsViewContentType contentType)
		{
			// Input stays locked with mode None from before HideContent until ShowContent
			// completes, so taps cannot reach content that is half swapped.
			_inputLock = InputManager.LockInput(new InputLockRequest(InputMode.None, "Gifting Screen", "Gifting screen switch content"));
            AudioManager.PlayFX(AudioManager.SoundFXType.TopMenuChange);

            yield return View.HideContent();
			// The content is replaced only after the hide animation has finished.
			View.SetContent(contentType);
			yield return View.ShowContent();
			InputManager.UnlockInput(_inputLock);
		}

		private void OnGiftsSentAndShouldGoToClaimScreen()
		{
            // Forces the Collect tab and its toggle after gifts are sent; unlike a button click,
            // this switch runs even when Collect is already current.
            _giftsViewContentType = GiftsViewContentType.Collect;
			TopWoodBar.SetToggleButton((int)GiftsViewContentType.Collect, true);
            StartCoroutine(SwitchContent(_giftsViewContentType));
		}

        private void UnSubscribeFromTopWoodBarEvents()
        {
            TopWoodBar.WoodbarButtonClicked -= TopWoodBarButtonClicked;
        }

		private void SubscribeToGiftingEventBus()
		{
			GiftingEventBus.GiftsSentAndShouldGoToClaimScreen += OnGiftsSentAndShouldGoToClaimScreen;
		}

		private void UnSubscribeFromGiftingEventBus()
		{
			GiftingEventBus.GiftsSentAndShouldGoToClaimScreen -= OnGiftsSentAndShouldGoToClaimScreen;
		}
	}
}
