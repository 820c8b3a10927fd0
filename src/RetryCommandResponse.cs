/*
 * Carries a raw JObject Response, a CacheIndex and a ResponseType string.
 */
using Newtonsoft.Json.Linq;

public class RetryCommandResponse : BaseServerResponse
{
	public JObject  Response;
	public int      CacheIndex;
	public string   ResponseType;
}
