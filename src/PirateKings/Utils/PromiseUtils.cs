using RSG;

namespace PirateKings.Utils
{
    public static class PromiseUtils
    {
        /// <summary>
        /// True while the promise is neither resolved nor rejected; false for no promise.
        /// </summary>
        public static bool IsPending(this Promise promise)
        {
            return promise != null && promise.CurState == PromiseState.Pending;
        }

        public static bool IsPending<T>(this Promise<T> promise)
        {
            return promise != null && promise.CurState == PromiseState.Pending;
        }
    }
}
