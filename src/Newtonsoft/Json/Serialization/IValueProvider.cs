/*
 * Reads and writes one value on a given target object through GetValue and SetValue.
 */
namespace Newtonsoft.Json.Serialization
{
  public interface IValueProvider
  {
    void SetValue(object target, object value);

    object GetValue(object target);
  }
}
