using System;

namespace PirateKings.GUI
{
    /// <summary>
    /// A StopWatch shown with a format of its own (set in the inspector; {0} days, {1} hours, {2} minutes, {3} seconds),
    /// started and stopped by its owner.
    /// </summary>
    public class StopWatchCustomFormat : StopWatch
    {
        public string TimeFormat = "{1:00}:{2:00}:{3:00}";

        public void StartTimer(int remainingSeconds)
        {
            SetRemainingSeconds(remainingSeconds);
        }

        public void Stop()
        {
            StopCounting();
        }

        protected override string FormatTime(TimeSpan time)
        {
            return string.Format(TimeFormat, time.Days, time.Hours, time.Minutes, time.Seconds);
        }
    }
}
