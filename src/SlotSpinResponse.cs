/// <summary>
/// Spin reply with the won amount, the result type, a token count and a free spin count.
/// </summary>
public class SlotSpinResponse : BaseServerResponse
{
	public long WonAmount;
	public SlotMachineResultType Result;
	public int 	SlotSpinTokens;
	public int	FreeSlotSpinsCount;
}
