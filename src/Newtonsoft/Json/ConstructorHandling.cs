/*
 * Two constructor options; Default is zero, and the other allows a non-public default constructor.
 */
namespace Newtonsoft.Json
{
  public enum ConstructorHandling
  {
    Default,
    AllowNonPublicDefaultConstructor,
  }
}
