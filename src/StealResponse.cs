/// <summary>
/// Steal reply with players, cash amounts, stolen totals, a multiplier, a byte index and PublicID.
/// </summary>
public class StealResponse : BaseServerResponse
{
	public SimplePlayer[] IslandIdentities;
	public long[] CashAmounts;
	public long StolenAmount;
	public byte CashKingIndex;
	public string PublicID;
	public int Multiplier;
	public long StolenAmountMultiplied;
}
