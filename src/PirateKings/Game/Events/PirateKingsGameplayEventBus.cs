/*
 * Implements the gameplay bus as plain forwarding. Each Report method passes its arguments,
 * unchanged and in order, to SafeInvoke on the event of the same name and does nothing else. The
 * class has no fields besides the events, so no report is stored for subscribers that arrive
 * later, and the order of reports is entirely the callers' order.
 */
using System.Collections.Generic;
using Assets.Scripts.Web_Service.ServerObjects.Responses;
using PirateKings.Framework.DataTypes.Store;
using System;
using JellyTools.Extensions;

namespace PirateKings.Game.Events
{
    /// <summary>
    /// The events are field-like, so subscribing and unsubscribing use C#'s default add and remove.
    /// </summary>
    public class PirateKingsGameplayEventBus : IPirateKingsGameplayEventBus
    {
        public event Action<LoginResponse> OnLoggedIn;
        public void ReportLoggedIn(LoginResponse loginResponse)
        {
            OnLoggedIn.SafeInvoke(loginResponse);
        }

        public event Action PopupClosedClicked;
        public void ReportPopupClosedClicked()
        {
            PopupClosedClicked.SafeInvoke();
        }

        public event Action<bool> InAppPurchaseComplete;
        public void ReportInAppPurchaseComplete(bool wasSuccessful)
        {
            // wasSuccessful is forwarded as given, so handlers also receive failed purchases and
            // must check the flag.
            InAppPurchaseComplete.SafeInvoke(wasSuccessful);
        }

        public event Action IncentiveChestUiTrigger;
        public void ReportIncentiveChestUiTrigger()
        {
            IncentiveChestUiTrigger.SafeInvoke();
        }

        public event Action<TransitionManager.TransitionState, TransitionManager.TransitionState> CameraTransitionStart;
        public void ReportCameraTransitionStart(TransitionManager.TransitionState startState, TransitionManager.TransitionState endState)
        {
            // startState goes first and endState second; both parameters share one type, so
            // swapping them would still compile but reverse what handlers read.
            CameraTransitionStart.SafeInvoke(startState, endState);
        }

        public event Action<TransitionManager.TransitionState> CameraTransitionEnd;
        public void ReportCameraTransitionEnd(TransitionManager.TransitionState endState)
        {
            // Only the end state is passed, so a handler that needs the start state must keep it
            // from CameraTransitionStart.
            CameraTransitionEnd.SafeInvoke(endState);
        }

        public event Action<WheelEconomyType> PirateKingsButtonSpinModeChanged;
        public void ReportPirateKingsButtonSpinModeChanged(WheelEconomyType economyType)
        {
            // The new WheelEconomyType goes out as given, while the Reset report below carries
            // none.
            PirateKingsButtonSpinModeChanged.SafeInvoke(economyType);
        }

        public event Action PirateKingsButtonSpinModeReset;
        public void ReportPirateKingsButtonSpinModeReset()
        {
            PirateKingsButtonSpinModeReset.SafeInvoke();
        }

        public event Action CashWheelCampaignEnded;
        public void ReportCashWheelCampaignEnded()
        {
            CashWheelCampaignEnded.SafeInvoke();
        }

        public event Action ShowTopRightMenu;
        /// <summary>
        /// Show and hide are two events rather than one flag, unlike TopMenuOpenStateChange below.
        /// </summary>
        public void ReportShowTopRightMenu()
        {
            ShowTopRightMenu.SafeInvoke();
        }

        public event Action HideTopRightMenu;
        public void ReportHideTopRightMenu()
        {
            HideTopRightMenu.SafeInvoke();
        }

        public event Action PromotinalNavButtonShowRequest;
        public void ReportPromotinalNavButtonShowRequest()
        {
            PromotinalNavButtonShowRequest.SafeInvoke();
        }

        public event Action<bool> DoubleHitPowerupRvWatched;
        public void ReportDoubleHitPowerupRvWatched(bool success)
        {
            // success is forwarded unchanged, for both watched and failed videos.
            DoubleHitPowerupRvWatched.SafeInvoke(success);
        }

        public event Action<PremiumItem> PremiumItemClicked;
        public void ReportPremiumItemClicked(PremiumItem premiumItem)
        {
            PremiumItemClicked.SafeInvoke(premiumItem);
        }

        public event Action AddMatieClicked;
        public void ReportAddMatieClicked()
        {
            AddMatieClicked.SafeInvoke();
        }

        public event Action<bool> TopMenuOpenStateChange;
        public void ReportTopMenuOpenStateChange(bool isOpen)
        {
            // isOpen is the menu's new state; this class keeps no copy of it, so the current state
            // cannot be read back from the bus.
            TopMenuOpenStateChange.SafeInvoke(isOpen);
        }

        public event Action<TutorialManager.TutorialState, TutorialManager.TutorialState> TutorialStateChanged;
        public void ReportTutorialStateChanged(TutorialManager.TutorialState formerState, TutorialManager.TutorialState currentState)
        {
            // As in the camera pair, both arguments have one type, so formerState must stay first.
            TutorialStateChanged.SafeInvoke(formerState, currentState);
        }

        public event Action MyIslandsTutorialStart;
        /// <summary>
        /// Start and end come from separate Report calls, and nothing here checks that they
        /// alternate.
        /// </summary>
        public void ReportMyIslandsTutorialStart()
        {
            MyIslandsTutorialStart.SafeInvoke();
        }

        public event Action MyIslandsTutorialEnd;
        public void ReportMyIslandsTutorialEnd()
        {
            MyIslandsTutorialEnd.SafeInvoke();
        }

        public event Action FinishIslandSequenceStarted;
        public void ReportFinishIslandSequenceStarted()
        {
            FinishIslandSequenceStarted.SafeInvoke();
        }

        public event Action FinishIslandSequenceEnd;
        public void ReportFinishIslandSequenceEnd()
        {
            FinishIslandSequenceEnd.SafeInvoke();
        }

        public event Action<SetLanguageResponse> ServerLanguageSet;
        public void ReportServerLanguageSet(SetLanguageResponse response)
        {
            // The server's SetLanguageResponse passes through untouched.
            ServerLanguageSet.SafeInvoke(response);
        }

        public event Action UpdateRemaningVideosToday;
        public void ReportUpdateRemaningVideosToday()
        {
            UpdateRemaningVideosToday.SafeInvoke();
        }

        public event Action FacebookInviteFullPopupShown;
        public void ReportFacebookInviteFullPopupShown()
        {
            FacebookInviteFullPopupShown.SafeInvoke();
        }

        public event Action FacebookConnectClicked;
        public void ReportFacebookConnectClicked()
        {
            FacebookConnectClicked.SafeInvoke();
        }

        public event Action ShieldsAtMax;
        public void ReportShieldsAtMax()
        {
            ShieldsAtMax.SafeInvoke();
        }

        public event Action<bool> ForthShieldTabOpenStateChanged;
        public void ReportForthShieldTabOpenStateChanged(bool isOpen)
        {
            // isOpen is the fourth-shield tab's new state, whereas SendFourthShieldFlowFinished's
            // flag says whether a shield was sent.
            ForthShieldTabOpenStateChanged.SafeInvoke(isOpen);
        }

        public event Action<bool> SendFourthShieldFlowFinished;
        public void ReportSendFourthShieldFlowFinished(bool shieldSent)
        {
            SendFourthShieldFlowFinished.SafeInvoke(shieldSent);
        }

        public event Action<string> AttackSequenceStarted;
        public void ReportAttackSequenceStarted(string attackedPirateAvatar)
        {
            // The avatar string is handed on with no null or empty check.
            AttackSequenceStarted.SafeInvoke(attackedPirateAvatar);
        }

        public event Action<List<BundleItem>, bool> SpecialOfferPurchased;
        public void ReportSpecialOfferPurchased(List<BundleItem> bundleItems, bool isOneTimeOffer)
        {
            // The BundleItem list and the one-time flag pass as given; the promo-popup report
            // below has the same signature but its own event, so subscribers choose their source.
            SpecialOfferPurchased.SafeInvoke(bundleItems, isOneTimeOffer);
        }

        public event Action<List<BundleItem>, bool> PromoPopupBundlePurchased;
        public void ReportPromoPopupBundlePurchased(List<BundleItem> bundleItems, bool isOneTimeOffer)
        {
            PromoPopupBundlePurchased.SafeInvoke(bundleItems, isOneTimeOffer);
        }
    }
}
