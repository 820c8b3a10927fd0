using System;
using Web_Service.ServerObjects.DataObjects;

namespace PirateKings.Game.Events
{
    /// <summary>
    /// Gifting events: a gift claimed, a 4th shield refused, gifts sent, the gift screen closed (GiftingEventBus).
    /// </summary>
    public interface IGiftingEventBus
    {
        event Action<GiftData, bool> GiftClaimed;
        event Action AttempToClaimForthShield;
        event Action GiftsSentAndShouldGoToClaimScreen;
        event Action GiftsScreenClosed;

        void ReportGiftClaimed(GiftData gift, bool success);
        void ReportAttempToClaimForthShield();
        void ReportGiftsSentAndShouldGoToClaimScreen();
        void ReportGiftsScreenClosed();
    }
}
