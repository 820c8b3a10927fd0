/*
 * Empty response type; only inherited BaseServerResponse members apply.
 */
using PirateKings.Assets.Scripts.Web_Service;

namespace PirateKings.Assets.Scripts.Web_Service.ServerObjects.Responses
{
	public class ReportSalesShownResponse : BaseServerResponse
	{
	}
}
