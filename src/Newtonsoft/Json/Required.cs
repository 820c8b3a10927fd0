/*
 * Three requirement levels; Default is zero, followed by AllowNull and Always.
 */
namespace Newtonsoft.Json
{
  public enum Required
  {
    Default,
    AllowNull,
    Always
  }
}
