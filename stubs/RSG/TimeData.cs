// Stand-in for RSG.TimeData of the RSG promises library (1.x API): what a PromiseTimer wait's predicate is given.
namespace RSG
{
    public struct TimeData
    {
        // Seconds since the wait began.
        public float elapsedTime;

        // Seconds of the Update that is testing the predicate.
        public float deltaTime;
    }
}
