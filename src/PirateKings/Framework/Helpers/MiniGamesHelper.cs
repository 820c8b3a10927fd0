/*
 * Decides from spin-wheel or login server data which mini game, if any, should start, and writes
 * the pick-until-fail data to the debug log. Pick-until-fail counts only when its data and info
 * are present and the info passes IsDataValid. Info that is present but invalid is also logged as
 * a Crashlytics custom failure. At login, the three-chest gift game can be chosen from the Mgap
 * info instead.
 */
using PirateKings.Assets.Scripts.Framework.DataTypes.MiniGames;
using PirateKings.Assets.Scripts.Debug.CrashlyticsCustomLogs;
using PirateKings.Assets.Scripts.Web_Service.ServerObjects;
using PirateKings.Framework.DataTypes.MiniGames;
using Web_Service.ServerObjects.DataObjects;

namespace PirateKings.Framework.Helpers
{
    public static class MiniGamesHelper
    {
        public static MiniGameNameType GetMiniGameToPlay(SpinWheelResponse spinWheelResponse)
        {
            if (HasPickUntilFailGameInfo(spinWheelResponse.MgpufData))
                return MiniGameNameType.PickUntilFail;
            return MiniGameNameType.None;
        }

        public static void PrintMiniGameData(MiniGameNameType miniGameName, SpinWheelResponse spinWheelResponse)
        {
            PrintMiniGameData(spinWheelResponse.MgpufData);
        }

        public static void PrintMiniGameData(MiniGameNameType miniGameName, LoginResponse loginResponse)
        {
            PrintMiniGameData(loginResponse.MgpufData);
        }

        public static MiniGameNameType GetMiniGameToPlay(LoginResponse loginResponse)
        {
            // Pick-until-fail is checked first, so it wins when both games qualify at login.
            if (HasPickUntilFailGameInfo(loginResponse.MgpufData))
                return MiniGameNameType.PickUntilFail;
            
            if (HasMgap3ChestsUnclaimedPrize(loginResponse.MgapInfo))
                return MiniGameNameType.GiftAfterPurchase3Chests;

            return MiniGameNameType.None;
        }

        public static MiniGameNameType GetMiniGameTeaserToPlay(SpinWheelResponse spinWheelResponse)
        {
            // A teaser needs only the data to be present with IsTeaser set; MgpufInfo and its
            // validity are not checked on this path.
            if (IsPickUntilFailTeaser(spinWheelResponse.MgpufData))
                return MiniGameNameType.PickUntilFail;
            return MiniGameNameType.None;
        }

        static bool HasPickUntilFailData(MiniGamePickUntilFailServerData data)
        {
            return data != null;
        }

        static bool IsPickUntilFailTeaser(MiniGamePickUntilFailServerData data)
        {
            return HasPickUntilFailData(data) && data.IsTeaser;
        }

        static bool HasPickUntilFailGameInfo(MiniGamePickUntilFailServerData data)
        {
            // Null data or null info returns false without logging; only info that is present but
            // invalid gets logged.
            var hasPickUntilFailData = HasPickUntilFailData(data) && data.MgpufInfo != null;
            if (!hasPickUntilFailData)
                return false;

            var hasValidPickUntilFailData = data.MgpufInfo.IsDataValid();
            if (!hasValidPickUntilFailData)
                CrashlyticsCustomLogsManager.LogFail(CrashlyticsCustomExceptionType.MiniGamePickUntilFail, "InvalidData", data.MgpufInfo.ToString());
            
            return hasValidPickUntilFailData;
        }

        private static bool HasMgap3ChestsUnclaimedPrize(PlayerMgapInfoBase data)
        {
            // Missing Mgap info yields false.
            if (data == null)
                return false;

            // Status Claimed or None ends the check with false; any other status goes on to
            // require type MGAP_3chests.
            var isUnclaimed = data.MgapStatus == MgapStatus.Claimed || data.MgapStatus == MgapStatus.None;
            if(isUnclaimed)
                return false;
            
            var isMgap3Chests = data.MgapType == MgapType.MGAP_3chests;
            return isMgap3Chests;
        }

        static void PrintMiniGameData(MiniGamePickUntilFailServerData data)
        {
            var miniGamePickUntilFailServerDataLog = data.ToString();
            Debugger.Log(miniGamePickUntilFailServerDataLog);
        }
    }
}
