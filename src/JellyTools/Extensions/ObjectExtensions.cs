/*
 * Turns any object into text without failing on null, which becomes the literal string "null".
 */
namespace JellyTools.Extensions
{
    public static class ObjectExtensions
    {
        private const string NULL_STRING = "null";

        public static string ToStringNullOk(this object target)
        {
            return target == null ? NULL_STRING : target.ToString();
        }
    }
}
