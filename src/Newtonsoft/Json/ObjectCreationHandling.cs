/*
 * Three object creation choices; Auto is the zero default, followed by Reuse and Replace.
 */
namespace Newtonsoft.Json
{
  public enum ObjectCreationHandling
  {
    Auto,
    Reuse,
    Replace
  }
}
