/*
 * Holds a name paired with a value, both as public strings.
 */
namespace Assets.Scripts.Web_Service.ServerObjects
{
	public class DynamicParameter
	{
		public string Name;
		public string Value;
	}
}
