/*
 * Response with a DynamicParameter array, an identifier string and an IsOrganic flag.
 */
using Assets.Scripts.Web_Service.ServerObjects;

public class SetAttributionDataResponse : BaseServerResponse
{
	public DynamicParameter[]	AttributionData;
	public string				AppsFlyerID;
	public bool					IsOrganic;
}
