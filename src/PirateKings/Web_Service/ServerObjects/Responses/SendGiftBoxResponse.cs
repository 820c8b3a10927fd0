/*
 * Empty subclass; only inherited members such as IsValid apply.
 */
namespace PirateKings.Web_Service.ServerObjects.Responses
{
	public class SendGiftBoxResponse : BaseServerResponse
	{
	}
}
