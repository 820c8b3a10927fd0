/*
 * Four date-time serialization modes; Local is zero and so is the default.
 */
namespace Newtonsoft.Json.Converters
{
  public enum JsonDateTimeSerializationMode
  {
    Local,
    Utc,
    Unspecified,
    RoundtripKind
  }
}
