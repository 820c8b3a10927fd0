/*
 * Delegate that builds an object from params arguments; its T is used in no parameter or return
 * type.
 */
namespace Newtonsoft.Json.Serialization
{
  public delegate object ObjectConstructor<T>(params object[] args);
}
