/*
 * Most effects return a promise to chain the next step on; CoverLeavesInstantly,
 * SetTeaserCameraEnabled, ShowMiniGameEndPopup and HideMiniGameEndPopup return nothing. The end
 * popup takes the current cash balance and the pick-until-fail data to show.
 */
using PirateKings.Framework.DataTypes.MiniGames.PickUntilFail;
using RSG;

namespace PirateKings.Framework.Services
{
    /// <summary>
    /// The mini games' effects: teaser, leaves, blast, start and end popups (MiniGameFxManager).
    /// </summary>
    public interface IMiniGameFxManager
    {
        IPromise PlayTeaserAnimation();
        IPromise PlayEnterMiniGameAnimation();
        IPromise PlayCoverLeavesAnimation();
        IPromise PlayUncoverLeavesAnimation();
        void CoverLeavesInstantly();
        IPromise PlayBlast();
        void SetTeaserCameraEnabled(bool isEnabled);
        IPromise ShowMiniGameStartPopup();
        void ShowMiniGameEndPopup(long currentCashBalance, MiniGamePickUntilFailData data);
        IPromise PlayMiniGameEndPopupClaimAnimation();
        void HideMiniGameEndPopup();
    }
}
