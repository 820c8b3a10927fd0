/*
 * Holds the prizes of an ended tournament and renders them as JSON-like object text that maps each
 * valuable to its amount.
 */
namespace Web_Service.ServerObjects.DataObjects
{
    using System;
    using System.Collections.Generic;
    using System.Text;

    public class TournamentGiftInformation
    {
        public List<TournamentValuableGift> EndedTournamentPrize;

        /// <summary>
        /// Returns an empty string, not "{}", for a null or empty list. Otherwise each entry
        /// becomes "name":amount using the valuable's string form, with commas only between
        /// entries, so amounts 100 and 5 for A and B give {"A":100,"B":5}.
        /// </summary>
        public string GetEndedTournamentPrizeJson()
        {
            if (EndedTournamentPrize == null ||
                EndedTournamentPrize.Count <= 0)
                return string.Empty;

            StringBuilder returned = new StringBuilder();
            returned.Append("{");
            for (int i = 0; i < EndedTournamentPrize.Count; ++i)
            {
                TournamentValuableGift valuable = EndedTournamentPrize[i];
                bool isNotLast = i != EndedTournamentPrize.Count - 1;
                string item = string.Format("\"{0}\":{1}{2}",
                    valuable.Valuable, valuable.Amount, isNotLast ? "," : string.Empty);

                returned.Append(item);
            }

            returned.Append("}");
            return returned.ToString();
        }
    }
}
