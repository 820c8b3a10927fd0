// Stand-in for RSG.PromiseTimer of the RSG promises library (1.x API), doing the real work: promises that resolve
// as time passes, driven by the owner calling Update(deltaTime) each frame. A wait is tested on each Update (not when
// it is made); a predicate that throws rejects its promise.
using System;
using System.Collections.Generic;

namespace RSG
{
    public class PromiseTimer
    {
        private class PredicateWait
        {
            public Func<TimeData, bool> Predicate;
            public float TimeStarted;
            public Promise Pending;
        }

        private float _curTime;
        private readonly List<PredicateWait> _waiting = new List<PredicateWait>();

        // Resolves once the given seconds have passed.
        public IPromise WaitFor(float seconds)
        {
            return WaitWhile(t => t.elapsedTime < seconds);
        }

        // Resolves on the first Update on which the predicate is false.
        public IPromise WaitWhile(Func<TimeData, bool> predicate)
        {
            var wait = new PredicateWait
            {
                Predicate = predicate,
                TimeStarted = _curTime,
                Pending = new Promise()
            };
            _waiting.Add(wait);
            return wait.Pending;
        }

        public void Update(float deltaTime)
        {
            _curTime += deltaTime;

            foreach (var wait in _waiting.ToArray())
            {
                var timeData = new TimeData
                {
                    elapsedTime = _curTime - wait.TimeStarted,
                    deltaTime = deltaTime
                };

                bool keepWaiting;
                try
                {
                    keepWaiting = wait.Predicate(timeData);
                }
                catch (Exception e)
                {
                    _waiting.Remove(wait);
                    wait.Pending.Reject(e);
                    continue;
                }

                if (!keepWaiting)
                {
                    _waiting.Remove(wait);
                    wait.Pending.Resolve();
                }
            }
        }
    }
}
