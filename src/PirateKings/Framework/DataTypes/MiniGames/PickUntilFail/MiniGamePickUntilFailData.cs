/*
 * Holds the outcomes of a pick-until-fail mini game as two queues: the picks the player makes and
 * the unrevealed remainder. Server data supplies both queues and the totals directly. Mock data
 * builds them from a list of raw values, cutting off picking after three fails or ten successes
 * and summing the total itself. Consumers pull results one at a time from the Get methods.
 */
using System.Collections.Generic;

using PirateKings.Framework.ScriptableObjectTypes;

using Web_Service.ServerObjects.DataObjects;

namespace PirateKings.Framework.DataTypes.MiniGames.PickUntilFail
{
    public class MiniGamePickUntilFailData
    {
        /// <summary>
        /// Outcomes for the player's picks, consumed in order by GetNextClickResult.
        /// </summary>
        private readonly Queue<MiniGamePickUntilFailClickResultData> _clickResults = new Queue<MiniGamePickUntilFailClickResultData>();
        /// <summary>
        /// Outcomes for picks never made, consumed by GetNextRemainingResult.
        /// </summary>
        private readonly Queue<MiniGamePickUntilFailClickResultData> _remainingResults = new Queue<MiniGamePickUntilFailClickResultData>();

        /// <summary>
        /// Totals come straight from the server and are not recomputed from the picks. A pick
        /// counts as a fail whenever IsWin is false.
        /// </summary>
        public MiniGamePickUntilFailData(MiniGamePickUntilFailInfo data)
        {
            WheelBetMultiplier = data.Multiplier;
            TotalWonAmount = data.PrizeAmount;
            TotalWonAmountMultiplied = data.MultipliedPrizeAmount;

            foreach (MiniGamePickItem pick in data.Picks)
            {
                bool isFail = !pick.IsWin;
                MiniGamePickUntilFailClickResultData clickResult = new MiniGamePickUntilFailClickResultData(pick.PrizeAmount, isFail);
                _clickResults.Enqueue(clickResult);
            }

            foreach (MiniGamePickItem remain in data.Remaining)
            {
                bool isFail = !remain.IsWin;
                MiniGamePickUntilFailClickResultData result = new MiniGamePickUntilFailClickResultData(remain.PrizeAmount, isFail);
                _remainingResults.Enqueue(result);
            }
        }

        /// <summary>
        /// Any value of zero or less counts as a fail.
        /// </summary>
        public MiniGamePickUntilFailData(MiniGamePickUntilFailMockData mockData)
        {
            int failCount = 0;
            int successCount = 0;

            WheelBetMultiplier = mockData.WheelBetMultiplier;

            foreach (int result in mockData.ClickResults)
            {
                bool isFail = result <= 0;
                MiniGamePickUntilFailClickResultData clickResult = new MiniGamePickUntilFailClickResultData(result, isFail);

                // The check runs before the current value is counted, so the tenth success is
                // still a pick and the eleventh value goes to the remainder. Example: [50, 0, 30,
                // -1, 0, 20] makes 50 a success, 0 fail 1, 30 a success, -1 fail 2 and 0 fail 3,
                // so 20 goes to the remainder.
                if (failCount >= 3 || successCount >= 10)
                {
                    _remainingResults.Enqueue(clickResult);
                }
                else
                {
                    _clickResults.Enqueue(clickResult);
                    // Fail values are summed too. In the example above, 50 + 0 + 30 - 1 + 0 gives
                    // 79.
                    TotalWonAmount += result;
                    if (clickResult.IsFail)
                    {
                        failCount++;
                    }
                    else
                    {
                        successCount++;
                    }
                }
            }

            // Example: a total of 79 with multiplier 2 gives 158.
            TotalWonAmountMultiplied = TotalWonAmount * WheelBetMultiplier;
        }

        public int WheelBetMultiplier { get; private set; }
        public long TotalWonAmount { get; private set; }
        public long TotalWonAmountMultiplied { get; private set; }

        /// <summary>
        /// Returns null when the queue is empty, avoiding the exception Queue.Dequeue throws on an
        /// empty queue.
        /// </summary>
        public MiniGamePickUntilFailClickResultData GetNextClickResult()
        {
            if (HasClickResults() == false)
            {
                return null;
            }

            return _clickResults.Dequeue();
        }

        public MiniGamePickUntilFailClickResultData GetNextRemainingResult()
        {
            if (HasRemainingResults() == false)
            {
                return null;
            }

            return _remainingResults.Dequeue();
        }

        public bool HasClickResults()
        {
            return _clickResults.Count > 0;
        }

        public bool HasRemainingResults()
        {
            return _remainingResults.Count > 0;
        }
    }
}
