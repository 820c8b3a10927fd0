/*
 * Two JSON output layouts; None is zero and Indented is one.
 */
namespace Newtonsoft.Json
{
	public enum Formatting
	{
		None,
		Indented
	}
}
