/*
 * Claims a gift by id through the server client and updates local state from the reply. Execute
 * sends the request with HandleClaimGiftResponse as its callback and retains the command. On
 * success, the callback marks the locally known gift as claimed, reports it, refreshes the
 * affected player displays and logs analytics before Release. Otherwise it reports a failed claim
 * and calls Fail.
 */
using PirateKings.Assets.Scripts.Web_Service.ServerObjects.Responses;
using PirateKings.Game.Events;
using PirateKings.Managers.Gifting;
using strange.extensions.command.impl;
using Web_Service.ServerObjects.DataObjects;

namespace PirateKings.Framework.Commands.Gifting
{
    public class ClaimGiftCommand : Command
    {
        [Inject]
        public CKMClient CkmClient { get; set; }

        [Inject]
        public IGiftingEventBus GiftingEvents { get; set; }

        [Inject]
        public IGiftingManager GiftingManager { get; set; }

        private readonly string _giftId;

        public ClaimGiftCommand(string giftId)
        {
            _giftId = giftId;
        }

        public override void Execute()
        {
            CkmClient.ClaimGift(_giftId, HandleClaimGiftResponse);
            Retain();
        }

        private void ClaimSuccess(GiftData giftData)
        {
            GiftingEvents.ReportGiftClaimed(giftData, true);
            UpdatePlayerData(giftData);
            AnalyticsManager.LogGiftClaimed(giftData.GiftId, giftData.Valuables, giftData.From.PlayerId, giftData.Source == GiftData.SourceType.Tournament);
            Release();
        }

        private void ClaimFailed()
        {
            // Looks up the id this command was created with, not the id from the response, and
            // reports failure whether or not the lookup found a gift.
            GiftingManager.TryGetGiftData(_giftId, out GiftData gift);
            GiftingEvents.ReportGiftClaimed(gift, false);
            Fail();
        }

        private void HandleClaimGiftResponse(ClaimGiftResponse response)
        {
            if (response.IsValid)
            {
                // A valid response still counts as a failure when the returned gift id is not
                // known to the gifting manager.
                if (GiftingManager.TryGetGiftData(response.GiftId, out GiftData gift))
                {
                    gift.IsClaimed = true;
                    ClaimSuccess(gift);
                }
                else
                {
                    ClaimFailed();
                }
            }
            else
            {
                ClaimFailed();
            }
        }

        private void UpdatePlayerData(GiftData gift)
        {
            foreach (var valuables in gift.Valuables)
            {
                switch (valuables.Valuable)
                {
                    case GiftValuableType.Cash:
                        // Cash and spins are set from the totals in the latest player image, while
                        // slot coins are added by the gift amount. Other valuable types change
                        // nothing.
                        GUIManager.Instance.UpdateCash(CkmClient.LatestPlayerImage.Cash, true);
                        break;

                    case GiftValuableType.Spins:
                        SpinBar.Instance.UpdateSpinsBarVisual(CkmClient.LatestPlayerImage.Spins);
                        break;

                    case GiftValuableType.SlotCoin:
                        SlotMachine.Instance.AddCoins(valuables.Amount);
                        break;

                    case GiftValuableType.Shield:
                        WheelAnimationManager.Instance.Shield.OnRecivedFromWoodenChest();
                        break;
                }
            }
        }
    }
}
