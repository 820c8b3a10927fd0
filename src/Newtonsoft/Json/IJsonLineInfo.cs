/*
 * Exposes a line number and a line position; HasLineInfo tells the caller whether those values can
 * be relied on.
 */
namespace Newtonsoft.Json
{
	public interface IJsonLineInfo
	{
		bool HasLineInfo();

		int LineNumber { get; }

		int LinePosition { get; }
	}
}
