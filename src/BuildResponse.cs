/// <summary>
/// Response adding CashSpent, a long, to the base response fields.
/// </summary>
public class BuildResponse : BaseServerResponse
{
	public long CashSpent;
}
