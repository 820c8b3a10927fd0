/// <summary>
/// Adds a HasFreeSpin flag and a SlotSpinTokens count to the base fields.
/// </summary>
public class GetSlotSpinsAmountResponse : BaseServerResponse
{
	public bool 	HasFreeSpin;
	public int  	SlotSpinTokens;
}
