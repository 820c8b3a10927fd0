using Assets.Scripts.Web_Service.ServerObjects;
using PirateKings.Framework.DataTypes;

namespace PirateKings.Framework.Services
{
    /// <summary>
    /// The CRM promo popups (A and B) the server sent at login: their data, validation and the queue that shows them.
    /// </summary>
    public interface IPromoService
    {
        PromotionalPopupData SourceDataPopupA { get; }

        PromotionalPopupData SourceDataPopupB { get; }

        NavigationIconData NavButtonData { get; }

        bool HasQueuedActions { get; }

        void Initialize(PromotionalPopupData popupA, PromotionalPopupData popupB, NavigationIconData navButtonData);

        PromoValidationData GetValidationDataForPopup(PromoPopupSerialNumberType popupSerial);

        PromotionalPopupData GetDataForPopup(PromoPopupSerialNumberType popupSerial);

        void TriggerPopupsQueue();

        void ReportPopupSuccessfullyDisplayed(bool triggeredByNavButton);
    }
}
