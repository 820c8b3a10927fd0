/// <summary>
/// Empty subclass relying wholly on the inherited BaseServerResponse fields.
/// </summary>
public class EnterNameResponse : BaseServerResponse
{
}
