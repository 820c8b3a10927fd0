/*
 * Two choices for null values; Include is zero and so is the default.
 */
namespace Newtonsoft.Json
{
  public enum NullValueHandling
  {
    Include,
    Ignore
  }
}
