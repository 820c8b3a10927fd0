/*
 * Declares the game-wide bus of gameplay happenings. Each event is followed by its Report method,
 * which takes exactly the event's argument types in the same order. Most events carry nothing. The
 * rest carry a server response, a success or open flag, a pair of states, a string, or a
 * purchase's bundle list with a one-time flag.
 */
using System.Collections.Generic;
using Assets.Scripts.Web_Service.ServerObjects.Responses;
using PirateKings.Framework.DataTypes.Store;
using System;

namespace PirateKings.Game.Events
{
    /// <summary>
    /// Gameplay happenings shared between the legacy game objects and the strange mediators and commands:
    /// each Report call raises its event.
    /// </summary>
    public interface IPirateKingsGameplayEventBus
    {
        event Action<LoginResponse> OnLoggedIn;
        void ReportLoggedIn(LoginResponse loginResponse);

        event Action PopupClosedClicked;
        void ReportPopupClosedClicked();

        event Action<bool> InAppPurchaseComplete;
        void ReportInAppPurchaseComplete(bool wasSuccessful);

        event Action IncentiveChestUiTrigger;
        void ReportIncentiveChestUiTrigger();

        /// <summary>
        /// Start carries both the state left and the state entered, while the end event below
        /// carries only the state reached.
        /// </summary>
        event Action<TransitionManager.TransitionState, TransitionManager.TransitionState> CameraTransitionStart;
        void ReportCameraTransitionStart(TransitionManager.TransitionState startState, TransitionManager.TransitionState endState);

        event Action<TransitionManager.TransitionState> CameraTransitionEnd;
        void ReportCameraTransitionEnd(TransitionManager.TransitionState endState);

        /// <summary>
        /// Changed carries the new WheelEconomyType, while Reset below carries no type, so a Reset
        /// handler cannot read a mode from it.
        /// </summary>
        event Action<WheelEconomyType> PirateKingsButtonSpinModeChanged;
        void ReportPirateKingsButtonSpinModeChanged(WheelEconomyType economyType);

        event Action PirateKingsButtonSpinModeReset;
        void ReportPirateKingsButtonSpinModeReset();

        event Action CashWheelCampaignEnded;
        void ReportCashWheelCampaignEnded();

        event Action ShowTopRightMenu;
        void ReportShowTopRightMenu();

        event Action HideTopRightMenu;
        void ReportHideTopRightMenu();

        event Action PromotinalNavButtonShowRequest;
        void ReportPromotinalNavButtonShowRequest();

        event Action<bool> DoubleHitPowerupRvWatched;
        void ReportDoubleHitPowerupRvWatched(bool success);

        event Action<PremiumItem> PremiumItemClicked;
        void ReportPremiumItemClicked(PremiumItem premiumItem);

        event Action AddMatieClicked;
        void ReportAddMatieClicked();

        event Action<bool> TopMenuOpenStateChange;
        void ReportTopMenuOpenStateChange(bool isOpen);

        /// <summary>
        /// The former state comes first and the current state second, the same order as the Report
        /// method's parameters.
        /// </summary>
        event Action<TutorialManager.TutorialState, TutorialManager.TutorialState> TutorialStateChanged;
        void ReportTutorialStateChanged(TutorialManager.TutorialState formerState, TutorialManager.TutorialState currentState);

        /// <summary>
        /// Start and end are separate events, as are the finish-island pair below, so handlers can
        /// bracket each sequence.
        /// </summary>
        event Action MyIslandsTutorialStart;
        void ReportMyIslandsTutorialStart();

        event Action MyIslandsTutorialEnd;
        void ReportMyIslandsTutorialEnd();

        event Action FinishIslandSequenceStarted;
        void ReportFinishIslandSequenceStarted();

        event Action FinishIslandSequenceEnd;
        void ReportFinishIslandSequenceEnd();

        event Action<SetLanguageResponse> ServerLanguageSet;
        void ReportServerLanguageSet(SetLanguageResponse response);

        event Action UpdateRemaningVideosToday;
        void ReportUpdateRemaningVideosToday();

        event Action FacebookInviteFullPopupShown;
        void ReportFacebookInviteFullPopupShown();

        event Action FacebookConnectClicked;
        void ReportFacebookConnectClicked();

        event Action ShieldsAtMax;
        void ReportShieldsAtMax();

        /// <summary>
        /// This flag is the tab's new open state, while SendFourthShieldFlowFinished's flag tells
        /// whether a shield was sent.
        /// </summary>
        event Action<bool> ForthShieldTabOpenStateChanged;
        void ReportForthShieldTabOpenStateChanged(bool isOpen);

        event Action<bool> SendFourthShieldFlowFinished;
        void ReportSendFourthShieldFlowFinished(bool shieldSent);

        /// <summary>
        /// The payload is the attackedPirateAvatar string passed to the Report method.
        /// </summary>
        event Action<string> AttackSequenceStarted;
        void ReportAttackSequenceStarted(string attackedPirateAvatar);

        /// <summary>
        /// Special-offer and promo-popup purchases have the same payload, the bought BundleItem
        /// list and a one-time-offer flag, but separate events, so handlers can tell the two
        /// sources apart.
        /// </summary>
        event Action<List<BundleItem>, bool> SpecialOfferPurchased;
        void ReportSpecialOfferPurchased(List<BundleItem> bundleItems, bool isOneTimeOffer);

        event Action<List<BundleItem>, bool> PromoPopupBundlePurchased;
        void ReportPromoPopupBundlePurchased(List<BundleItem> bundleItems, bool isOneTimeOffer);
    }
}
