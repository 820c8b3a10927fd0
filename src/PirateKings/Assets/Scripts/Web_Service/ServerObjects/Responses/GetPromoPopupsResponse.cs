/*
 * Response holding two PromotionalPopupData slots, PopupA and PopupB, beside the base fields.
 */
using Assets.Scripts.Web_Service.ServerObjects;

namespace PirateKings.Assets.Scripts.Web_Service.ServerObjects.Responses
{
	public class GetPromoPopupsResponse : BaseServerResponse
	{
		public PromotionalPopupData PopupA;
		public PromotionalPopupData PopupB;
	}
}
