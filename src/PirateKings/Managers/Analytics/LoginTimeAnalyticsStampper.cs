/*
 * Records pre-login timings in static properties. Callers first set a start time from
 * Time.unscaledTime, then call the matching Stamp method to store the elapsed seconds. If the
 * start is never set, it stays 0, so the result is the time since the game started.
 */
using UnityEngine;

namespace PirateKings.Managers.Analytics
{
    public static class LoginTimeAnalyticsStampper
    {
        // ---------------------------------------
        // Properties
        // ---------------------------------------

        public static float LoadingStartTime { get; set; }
        public static float LoginButtonsShowStartTime { get; set; }

        public static float TotalPreloginLoadingSecs { get; set; }
        public static float TotalPreloginButtonsShowSecs { get; set; }

        // ---------------------------------------
        // Public
        // ---------------------------------------

        public static void StampLoadingTime()
        {
            // Unscaled time ignores Time.timeScale. For example, a start of 2.5 and a stamp at 7.0
            // give 4.5 seconds.
            TotalPreloginLoadingSecs = Time.unscaledTime - LoadingStartTime;
        }

        public static void StampLoginButtonShowTime()
        {
            TotalPreloginButtonsShowSecs = Time.unscaledTime - LoginButtonsShowStartTime;
        }
    }
}
