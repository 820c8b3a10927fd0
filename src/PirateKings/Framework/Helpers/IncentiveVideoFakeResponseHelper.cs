/*
 * Builds claim responses in code from a FakePlayIncentiveVideoSignal. The prize type selects
 * between an avatar response, which carries a BuyChestResponse, and a plain response carrying the
 * signal's type and amount. Every claim response reports ErrorCodeType.OK and two remaining video
 * bonuses. A separate method builds a steal-island hint response with a random island index.
 */
using Assets.Scripts.Web_Service.ServerObjects.Responses;
using PirateKings.Assets.Scripts.Web_Service.ServerObjects.Responses;
using PirateKings.Framework.Signals.IncentiveReward;
using PirateKings.Framework.Signals.Wallets;
using UnityEngine;

namespace PirateKings.Framework.Helpers
{
    public static class IncentiveVideoFakeResponseHelper
    {
        public static VideoBonusClaimResponse CreatePiratePrizeFromFakeSignal(FakePlayIncentiveVideoSignal signal)
        {
            // Both avatar types get the attached BuyChestResponse, since FreeChestPopupMediator
            // only logs and stops when that field is null.
            switch (signal.PrizeType)
            {
                case ChestsTriggerController.ChestPrizeType.PirateAvatar:
                case ChestsTriggerController.ChestPrizeType.SpecialPirateAvatar:
                    return CreatePirateAvatarClaimResponse(signal);
                default:
                    return CreateCommonClaimResponse(signal);
            }
        }

        public static VideoStealIslandHintResponse CreateVideoStealIslandHintResponse(FakePlayIncentiveVideoSignal signal)
        {
            // Random.Range with int bounds excludes the maximum, so IslandIndex is 0, 1 or 2.
            return new VideoStealIslandHintResponse()
            {
                ErrorCode = ErrorCodeType.OK,
                StealHint = new PirateKings.Assets.Scripts.Web_Service.ServerObjects.Responses.StealIslandHintResponse()
                {
                    IslandIndex = Random.Range(0, 3)
                }
            };
        }

        static VideoBonusClaimResponse CreateCommonClaimResponse(FakePlayIncentiveVideoSignal signal)
        {
            // A signal whose prize type is the enum's zero value gets the fixed default response
            // instead of one built from the signal's amount.
            if (signal.PrizeType == 0)
                return CreateDefaultResponse();
            return new VideoBonusClaimResponse()
            {
                RemainingVideoBonuses = 2,
                Prize = new ChestPrizeResponse()
                {
                    PrizeType = (int)signal.PrizeType,
                    Amount = signal.Amount
                },
                ErrorCode = ErrorCodeType.OK
            };
        }

        static VideoBonusClaimResponse CreateDefaultResponse()
        {
            // Prize type 4 and amount 1 are fixed here, whatever the signal holds.
            return new VideoBonusClaimResponse()
            {
                RemainingVideoBonuses = 2,
                Prize = new ChestPrizeResponse()
                {
                    PrizeType = 4,
                    Amount = 1
                },
                ErrorCode = ErrorCodeType.OK
            };
        }

        static VideoBonusClaimResponse CreatePirateAvatarClaimResponse(FakePlayIncentiveVideoSignal signal)
        {
            var response = new VideoBonusClaimResponse()
            {
                RemainingVideoBonuses = 2,
                Prize = new ChestPrizeResponse()
                {
                    PrizeType = (int)signal.PrizeType,
                    Amount = signal.Amount,
                },
                ErrorCode = ErrorCodeType.OK
            };
            
            // Every field here is fixed, so each avatar response describes the same new common
            // avatar with a wooden chest origin; only the outer prize type and amount come from
            // the signal.
            response.Prize.BuyChestResponse = new BuyPirateAvatarResponse()
            {
                ChestID = 1,
                CreditAdded = 0,
                DuplicateAvatarId = string.Empty,
                HasAllPirates = false,
                IsNew = true,
                Level = "common",
                Origin = PirateAvatarChestOrigin.WoodenChest,
                PirateAvatar = "8_common_pirate_avatar",
                PirateCreditsAmount = 0,
                TotalPirateCredits = 10000,
                Version = 1,
                ErrorCode = ErrorCodeType.OK,
            };
            
            return response;
        }
    }
}
