/// <summary>
/// Adds no fields; the inherited BaseServerResponse members carry the whole result.
/// </summary>
public class RemovePlayerResponse : BaseServerResponse
{
}
