/*
 * Response adding a TransactionId string to the base response fields.
 */
namespace PirateKings.Assets.Scripts.Web_Service.ServerObjects.Responses
{
	public class StartTransactionResponse : BaseServerResponse
	{
		public string TransactionId;
	}
}
