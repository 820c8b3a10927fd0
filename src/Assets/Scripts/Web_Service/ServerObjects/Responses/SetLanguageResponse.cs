/*
 * Response with the same three fields as GetLanguageResponse: a language string, localized share
 * data and wooden chest data.
 */
using Assets.Scripts.Web_Service.ServerObjects;
using PirateKings.Assets.Scripts.Web_Service.ServerObjects;
using PirateKings.Framework.DataTypes;

namespace Assets.Scripts.Web_Service.ServerObjects.Responses
{
	public class SetLanguageResponse : BaseServerResponse
	{
		public string Language;
		public ShareGameLocalizedData ShareGame;
		public ChestClientData WoodenChest;
	}
}
