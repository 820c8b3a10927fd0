/// <summary>
/// Adds no fields; only the BaseServerResponse members such as ErrorCode apply.
/// </summary>
public class ApproveFriendResponse : BaseServerResponse
{
}
