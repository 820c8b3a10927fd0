/*
 * Two choices for missing members; Ignore is the zero default and Error is the other.
 */
namespace Newtonsoft.Json
{
  public enum MissingMemberHandling
  {
    Ignore,
    Error
  }
}
