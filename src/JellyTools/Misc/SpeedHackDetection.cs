/*
 * Compares the game time Unity reports, summed over a block of frames, with the wall-clock time
 * over the same block. It raises SpeedHackDetected once the two differ by more than a threshold
 * for several blocks in a row.
 */
using UnityEngine;
using System;

namespace JellyTools.Misc
{
    public class SpeedHackDetection : MonoBehaviour
    {
        public event System.Action SpeedHackDetected;

        [SerializeField] private int _consecutiveDetectionsToVerify = 3;
        [SerializeField] private float _realTimeVsUnityTimeTreshold = 0.5f;
        [SerializeField] private int _framesToSum = 60;
        [SerializeField] private bool _fireExactlyOnce = true;

        private DateTime lastDateTime;
        int _frameCounter;
        float _deltaSum;
        int _consecutivePositiveDetections;

        private void Awake()
        {
            this.lastDateTime = DateTime.Now;
        }

        private void Update()
        {
            _frameCounter++;
            // Dividing by timeScale removes intended game-speed changes: with timeScale 2 and
            // deltaTime 0.033, the frame adds about 0.0167.
            _deltaSum += Time.deltaTime / Time.timeScale;
            if (_frameCounter < _framesToSum)
                return;

            _frameCounter = 0;

            var currentDate = DateTime.Now;
            var dateTimeDeltaSum = currentDate - lastDateTime;

            // With the defaults, 60 frames that sum to 1.0 s while the clock advanced 1.6 s give a
            // delta of 0.6. That is above 0.5, so the block counts as a positive detection.
            var delta = Mathf.Abs((float)(dateTimeDeltaSum.TotalSeconds - _deltaSum));
            if (delta > _realTimeVsUnityTimeTreshold)
            {
                _consecutivePositiveDetections++;

                // The comparison is strictly greater-than, so with the default of 3 the event
                // first fires on the fourth consecutive positive block.
                if (_consecutivePositiveDetections > _consecutiveDetectionsToVerify)
                {
                    if (SpeedHackDetected != null)
                    {
                        SpeedHackDetected();
                    }

                    if (_fireExactlyOnce)
                    {
                        // Clearing subscribers and destroying the component stops all further
                        // checks. When repeat firing is allowed, the count is not reset, so the
                        // event fires again on every following positive block.
                        SpeedHackDetected = null;
                        Destroy(this);
                        return;
                    }
                }
            }
            else
            {
                _consecutivePositiveDetections = 0;
            }

            // The clock reference and the sum are reset together at the end of each block, so each
            // wall-clock span covers exactly the frames that were summed.
            lastDateTime = currentDate;
            _deltaSum = 0;
        }

    }
}
