/*
 * Three choices for reference loops; Error is zero and so is the default.
 */
namespace Newtonsoft.Json
{
  public enum ReferenceLoopHandling
  {
    Error,
    Ignore,
    Serialize
  }
}
