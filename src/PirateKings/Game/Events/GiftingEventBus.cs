/*
 * Carries gifting notifications from senders to listeners: each of the four Report methods raises
 * the event of the same name through SafeInvoke, and the class keeps no state of its own.
 */
using System;
using JellyTools.Extensions;
using Web_Service.ServerObjects.DataObjects;

namespace PirateKings.Game.Events
{
    public class GiftingEventBus : IGiftingEventBus
    {
        public event Action<GiftData, bool> GiftClaimed;
        public event Action AttempToClaimForthShield;
        public event Action GiftsSentAndShouldGoToClaimScreen;
        public event Action GiftsScreenClosed;

        /// <summary>
        /// The gift and the success flag reach handlers exactly as passed, so a failed claim is
        /// reported on the same event as a successful one.
        /// </summary>
        public void ReportGiftClaimed(GiftData gift, bool success)
        {
            GiftClaimed.SafeInvoke(gift, success);
        }

        public void ReportAttempToClaimForthShield()
        {
            AttempToClaimForthShield.SafeInvoke();
        }

        public void ReportGiftsSentAndShouldGoToClaimScreen()
        {
            GiftsSentAndShouldGoToClaimScreen.SafeInvoke();
        }

        public void ReportGiftsScreenClosed()
        {
            GiftsScreenClosed.SafeInvoke();
        }
    }
}
