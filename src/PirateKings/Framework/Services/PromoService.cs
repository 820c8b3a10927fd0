/*
 * Initialize stores the data of popups A and B and of the nav button, resets the display count and
 * rebuilds the queue with A before B, only for popups that are present. Each TriggerPopupsQueue
 * takes one entry off the queue and dispatches it through the gameplay context's promo signal;
 * showing the next one takes another trigger. GetValidationDataForPopup builds validation data
 * from the stored popup and the tutorial state, and ReportPopupSuccessfullyDisplayed only counts
 * and logs.
 */
using System.Collections.Generic;
using Assets.Scripts.Web_Service.ServerObjects;
using JellyTools;
using PirateKings.Framework.DataTypes;
using PirateKings.Framework.Signals.Popups;

namespace PirateKings.Framework.Services
{
    /// <summary>
    /// Keeps the CRM promo popups (A and B) the server sent at login and shows them one after the other: each
    /// trigger of the queue asks the gameplay context (ShowPromoPopupSignal) to show the next popup.
    /// </summary>
    public class PromoService : IPromoService
    {
        private readonly Queue<PromoPopupSerialNumberType> _popupsQueue = new Queue<PromoPopupSerialNumberType>();

        public PromotionalPopupData SourceDataPopupA { get; private set; }

        public PromotionalPopupData SourceDataPopupB { get; private set; }

        public NavigationIconData NavButtonData { get; private set; }

        public int DisplayedPopupsCount { get; private set; }

        public bool HasQueuedActions
        {
            get { return _popupsQueue.Count > 0; }
        }

        public void Initialize(PromotionalPopupData popupA, PromotionalPopupData popupB, NavigationIconData navButtonData)
        {
            SourceDataPopupA = popupA;
            SourceDataPopupB = popupB;
            NavButtonData = navButtonData;
            DisplayedPopupsCount = 0;

            // Clearing first means a repeated Initialize does not queue a popup twice.
            _popupsQueue.Clear();
            if (popupA != null)
            {
                _popupsQueue.Enqueue(PromoPopupSerialNumberType.PopupA);
            }
            if (popupB != null)
            {
                _popupsQueue.Enqueue(PromoPopupSerialNumberType.PopupB);
            }

            Debugger.Log(string.Format("PromoService initialized: popup A {0}, popup B {1}", popupA != null, popupB != null));
        }

        public PromoValidationData GetValidationDataForPopup(PromoPopupSerialNumberType popupSerial)
        {
            PromotionalPopupData data = GetDataForPopup(popupSerial);
            if (data == null)
            {
                // With no data for that popup the caller gets empty validation data.
                return PromoValidationData.GetEmpty();
            }

            // Without a TutorialManager instance the player counts as out of the tutorial.
            bool isInTutorial = TutorialManager.Instance != null && TutorialManager.Instance.InTutorial;
            return PromoValidationData.FromPromoData(data, isInTutorial);
        }

        public PromotionalPopupData GetDataForPopup(PromoPopupSerialNumberType popupSerial)
        {
            // Any serial other than PopupA maps to popup B.
            return popupSerial == PromoPopupSerialNumberType.PopupA ? SourceDataPopupA : SourceDataPopupB;
        }

        public void TriggerPopupsQueue()
        {
            if (_popupsQueue.Count == 0)
            {
                return;
            }

            // When the gameplay context is missing, the entry has not been dequeued yet, so it
            // stays queued for a later trigger.
            ShowPromoPopupSignal showPromoPopupSignal = JellyServiceLocator.GameplayContext != null ? JellyServiceLocator.ShowPromoSignal : null;
            if (showPromoPopupSignal == null)
            {
                Debugger.Log("PromoService: no gameplay context to show the promo popups in", Debugger.LogLevelType.Error);
                return;
            }

            PromoPopupSerialNumberType popupSerial = _popupsQueue.Dequeue();
            // The signal object carries its arguments as fields, so they are set just before each
            // dispatch; a queued popup always goes out as an intro and not as triggered by the nav
            // button.
            showPromoPopupSignal.Trigger = PromoPopupTriggerType.Intro;
            showPromoPopupSignal.PopupToShow = popupSerial;
            showPromoPopupSignal.TriggeredByNavButon = false;
            showPromoPopupSignal.Dispatch();
        }

        public void ReportPopupSuccessfullyDisplayed(bool triggeredByNavButton)
        {
            DisplayedPopupsCount++;
            Debugger.Log(string.Format("PromoService: promo popup displayed (by nav button: {0})", triggeredByNavButton));
        }
    }
}
