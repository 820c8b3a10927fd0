/*
 * Wheel spin request that carries a multiplier, an expected result, a campaign type and a game
 * version beside the base credentials; DEFAULT_EXPECTED_RESULT names -1 as a value for
 * ExpectedResult.
 */
using Assets.Scripts.Web_Service.ServerObjects;
using UnityEngine;

namespace Assets.Scripts.Web_Service.ServerObjects.Requests
{
    internal class SpinWheelRequest : BasePlayerRequest
    {
        // [0293]
        public const int DEFAULT_EXPECTED_RESULT = -1;

        // [0293]
        public int ExpectedResult;

        // [0186]
        public int Multiplier;

        // [0186]
        public BetWheelCampaignType Campaign;

        // [0187]
        public int GameVersion;

        /// <summary>
        /// The multiplier and game version come before the credentials; expectedResult is stored
        /// exactly as passed, and the constructor never substitutes -1 by itself.
        /// </summary>
        public SpinWheelRequest(int multiplier, int gameVersion, string secretKey, string sessionToken, string businessToken, int expectedResult, BetWheelCampaignType campaign)
            : base(secretKey, sessionToken, businessToken)
        {
            this.Multiplier = multiplier;
            this.ExpectedResult = expectedResult;
            this.Campaign = campaign;
            this.GameVersion = gameVersion;
        }
    }
}
