/// <summary>
/// WonAmount starts at 500000 and keeps that value unless something overwrites it.
/// </summary>
public class OpenChestResponse : BaseServerResponse
{
    public long WonAmount = 500000;
}
