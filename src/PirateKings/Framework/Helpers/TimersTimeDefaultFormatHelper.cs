/*
 * Formats a second count as a short timer label. It picks days and hours, hours and minutes,
 * minutes and seconds, or seconds alone by the size of the duration. Whole hours above a cap
 * switch to days, with 72 as the default cap.
 */
using System;

namespace PirateKings.Framework.Helpers
{
    public static class TimersTimeDefaultFormatHelper
    {
        public static string GetFormatedTime(int durationInSeconds)
        {
            return GetFormattedTimeInternal(durationInSeconds, 72);
        }

        public static string GetFormatedTime(int durationInSeconds, int maxHoursToDisplay)
        {
            return GetFormattedTimeInternal(durationInSeconds, maxHoursToDisplay);
        }

        static string GetFormattedTimeInternal(int durationInSeconds, int maxHoursToDisplay)
        {
            string formatedTime = string.Empty;
            TimeSpan ts = TimeSpan.FromSeconds(durationInSeconds);
            var tsTotalHours = Math.Floor(ts.TotalHours);

            // The cap compares whole hours, so with the default 72 a duration of 72h 59m still
            // shows "72h 59m", while 288000 seconds (80 hours) shows "3d 8h".
            if (tsTotalHours > maxHoursToDisplay)
            {
                formatedTime = string.Format("{0}d {1}h", ts.Days, ts.Hours);
            }
            else if (tsTotalHours < 1 && ts.Minutes >= 1)
            {
                // Under an hour with at least one minute; for example, 125 seconds gives "2m 5s".
                formatedTime = string.Format("{0}m {1}s", ts.Minutes, ts.Seconds);
            }
            else if (tsTotalHours < 1 && ts.Minutes < 1)
            {
                // Under a minute; for example, 59 seconds gives "59s".
                formatedTime = string.Format("{0}s", ts.Seconds);
            }
            else if (tsTotalHours <= maxHoursToDisplay)
            {
                // Math.Floor(ts.TotalHours) keeps hours above 23 in this branch, so 11100 seconds
                // gives "3h 5m" and 90000 gives "25h 0m" rather than rolling into days.
                formatedTime = string.Format("{0}h {1}m", Math.Floor(ts.TotalHours), ts.Minutes);
            }

            return formatedTime;
        }
    }
}
