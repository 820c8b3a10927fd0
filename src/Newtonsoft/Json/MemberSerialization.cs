/*
 * Two member selection modes; OptOut is zero and so is the default.
 */
namespace Newtonsoft.Json
{
  public enum MemberSerialization
  {
    OptOut,
    OptIn
  }
}
