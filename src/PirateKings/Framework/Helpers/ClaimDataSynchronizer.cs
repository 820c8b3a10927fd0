/*
 * Fills a claim progress bar view with island gold data read from the IslandCashCollector
 * singleton: current amount, fill percentage, daily rate and capacity, each money value shown as a
 * dollar string.
 */
using PirateKings.GUI.Popups;

namespace PirateKings.Framework.Helpers
{
    public class ClaimDataSynchronizer
    {
        readonly ClaimProgressBarView _view;

        public ClaimDataSynchronizer( ClaimProgressBarView view)
        {
            _view = view;
        }

        public void UpdateClaimBarData()
        {
            // Runs before any value is read, so whatever it updates in the collector is reflected
            // in the reads below.
            JellySingletonHolder<IslandCashCollector>.Instance.UpdateGoldData();
            UpdateGoldAmount(JellySingletonHolder<IslandCashCollector>.Instance.CurrentGoldAmount);
            UpdateGolPercentage(JellySingletonHolder<IslandCashCollector>.Instance.GoldPercentage);
            var totalDailyGoldRate = JellySingletonHolder<IslandCashCollector>.Instance.GetTotalDailyGoldRate();
            // ToString("N0") groups the digits under the current culture, so 1234567 becomes
            // "$1,234,567" in en-US; that text is then inserted into StringCollection.RateFormat.
            var goldRateFormated = string.Format(StringCollection.RateFormat, string.Format("${0:n0}", totalDailyGoldRate.ToString("N0")));
            _view.SetGoldRate(goldRateFormated);
            var totalIslandGoldCap = JellySingletonHolder<IslandCashCollector>.Instance.GetGoldCapacity();
            var formatedTotalCap = string.Format("${0:n0}", totalIslandGoldCap.ToString("N0"));

            _view.SetGoldCapacity(formatedTotalCap);
        }

        public void UpdateGoldAmount(long goldAmount)
        {
            var goldAmoutFormated = string.Format("${0:n0}", goldAmount.ToString("N0"));
            _view.SetCurrentGoldAmount(goldAmoutFormated);
        }

        public void UpdateGolPercentage(float percentage)
        {
            _view.SetGoldProgressPercentage(percentage);
            // The same percentage drives both the progress fill and the claim button state.
            _view.UpdateClaimButtonState(percentage);
        }
    }
}
