/*
 * Models a pick-until-fail mini game: a teaser flag plus an info block holding a multiplier, prize
 * amounts, the picks made and the picks remaining. ToString builds a one-line debug string through
 * two helpers that format each pick list. IsDataValid on the info block checks the list sizes and
 * the prize.
 */
namespace Web_Service.ServerObjects.DataObjects
{
	using System.Collections.Generic;
	using System.Text;

    public class MiniGamePickUntilFailServerData
    {
        public bool IsTeaser;
        public MiniGamePickUntilFailInfo MgpufInfo;

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("[MGPUF]::> [");
            // When MgpufInfo is null the output is just "[MGPUF]::> []", and IsTeaser is printed
            // only inside this branch.
            if (MgpufInfo != null)
            {
                sb.Append("IsTeaser=" + IsTeaser + ",");
                sb.Append("Multiplier=" + MgpufInfo.Multiplier + ",");
                sb.Append("PrizeAmount=" + MgpufInfo.PrizeAmount + ",");
                sb.Append("MultipliedPrizeAmount=" + MgpufInfo.MultipliedPrizeAmount + ",");
                sb.Append("Picks:[" + GetPicksString(MgpufInfo) + "],");
                sb.Append("Remainings:[" + GetRemainingsString(MgpufInfo) + "]");
            }
            sb.Append("]");
            return sb.ToString();
        }

        /// <summary>
        /// Formats each pick as {IsWin:True,PrizeAmount:100}, with commas between entries and none
        /// after the last, so two picks give
        /// {IsWin:True,PrizeAmount:100},{IsWin:False,PrizeAmount:0}; null or empty Picks yields an
        /// empty string.
        /// </summary>
        private string GetPicksString(MiniGamePickUntilFailInfo mgpufInfo)
        {
            if (mgpufInfo == null || mgpufInfo.Picks == null || mgpufInfo.Picks.Count == 0)
            {
                return string.Empty;
            }

            StringBuilder picks = new StringBuilder();
            for (int k = 0; k < mgpufInfo.Picks.Count; k++)
            {
                picks.Append("{");
                picks.Append("IsWin:");
                picks.Append(mgpufInfo.Picks[k].IsWin);
                picks.Append(",");
                picks.Append("PrizeAmount:");
                picks.Append(mgpufInfo.Picks[k].PrizeAmount);
                picks.Append("}");

                if (k < mgpufInfo.Picks.Count - 1)
                {
                    picks.Append(",");
                }
            }
            return picks.ToString();
        }

        /// <summary>
        /// Uses the same layout as GetPicksString, applied to the Remaining list.
        /// </summary>
        private string GetRemainingsString(MiniGamePickUntilFailInfo mgpufInfo)
        {
            if (mgpufInfo == null || mgpufInfo.Remaining == null || mgpufInfo.Remaining.Count == 0)
            {
                return string.Empty;
            }

            StringBuilder remainings = new StringBuilder();
            for (int i = 0; i < mgpufInfo.Remaining.Count; i++)
            {
                remainings.Append("{");
                remainings.Append("IsWin:");
                remainings.Append(mgpufInfo.Remaining[i].IsWin);
                remainings.Append(",");
                remainings.Append("PrizeAmount:");
                remainings.Append(mgpufInfo.Remaining[i].PrizeAmount);
                remainings.Append("}");

                if (i < mgpufInfo.Remaining.Count - 1)
                {
                    remainings.Append(",");
                }
            }
            return remainings.ToString();
        }
    }

    public class MiniGamePickUntilFailInfo
    {
        public int Multiplier { get; set; }
        public List<MiniGamePickItem> Picks { get; set; }
        public List<MiniGamePickItem> Remaining { get; set; }
        public long PrizeAmount { get; set; }
        public long MultipliedPrizeAmount { get; set; }

        public bool IsDataValid()
        {
            // Picks and Remaining together must hold exactly 15 items and the base prize must be
            // positive, so 4 picks plus 11 remaining passes while 4 plus 10 fails; both lists are
            // null-checked before Count is read.
            bool isValid = Picks != null && Remaining != null && Picks.Count + Remaining.Count == 15 && PrizeAmount > 0;
            return isValid;
        }
    }

    /// <summary>
    /// One pick: whether it won, and its prize amount.
    /// </summary>
    public class MiniGamePickItem
    {
        public bool IsWin { get; set; }
        public long PrizeAmount { get; set; }
    }

}
