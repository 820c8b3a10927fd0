/// <summary>
/// Adds nothing; only the inherited BaseServerResponse members are available.
/// </summary>
public class DeclineFriendResponse : BaseServerResponse
{
}
