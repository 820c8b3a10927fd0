/*
 * Models a gift with its id, status, sender, source, expiry seconds and valuables. CompareTo
 * groups gifts by status and then by remaining seconds, and IsValid recomputes its answer from the
 * current fields on every read.
 */
namespace Web_Service.ServerObjects.DataObjects
{
    using System;
    using System.Collections.Generic;
    using System.Text;
    using JellyTools.Extensions;

    public class GiftData : IComparable<GiftData>
	{
		public enum SourceType
		{
			Player,
			GameServer,
            CRM,
            Tournament,
            Challenge
		}

        public enum GiftStatusType
	    {
	        New,
	        Pending
	    }

        /// <summary>
        /// These are the values CompareTo returns: 1 places this gift after other in an ascending
        /// sort, and -1 places it before.
        /// </summary>
        private const int PRECEDS_OTHER = 1;
        private const int FOLLOWING_AFTER_OTHER = -1;
	    
        public string GiftId;
        public GiftStatusType Status;

        public GiftPlayer From;
		public SourceType Source;

		public int ExpiresInSecs;

        public List<ValuablesAmountData> Valuables;
        public bool IsClaimed { get; set; }

		public override string ToString()
		{
			StringBuilder builder = new StringBuilder();
			builder.AppendLine("GiftData:");
			builder.AppendLine("GiftId = " + GiftId);
            builder.AppendLine("Status = " + Status);
		    builder.AppendLine("From = " + From);
		    builder.AppendLine("Source = " + Source);
		    builder.AppendLine("ExpiresInSecs = " + ExpiresInSecs);

		    // The Valuables section is appended only when IsNullOrEmpty reports false.
		    if (Valuables.IsNullOrEmpty() == false)
		    {
                builder.AppendLine("Valuables:");
                foreach (ValuablesAmountData valuableAmount in Valuables)
		        {
		            builder.AppendLine(valuableAmount.ToStringNullOk());
		        }
		    }

		    return builder.ToString();
		}
        
        public int CompareTo(GiftData other)
        {
            // This is computed up front because both the New-New case and the fallback use it; 30
            // versus 120 seconds gives -1, so the sooner expiry sorts first.
            var expirationDateAscendingCompare = ExpiresInSecs.CompareTo(other.ExpiresInSecs);

            // A New gift sorts ahead of a Pending one regardless of expiry, and the final return
            // covers Pending against Pending.
            if (Status == GiftStatusType.New && other.Status == GiftStatusType.Pending)
            {
                return FOLLOWING_AFTER_OTHER;
            }
            else if (Status == GiftStatusType.New && other.Status == GiftStatusType.New)
            {
                return expirationDateAscendingCompare;
            }
            else if (Status == GiftStatusType.Pending && other.Status == GiftStatusType.New)
            {
                return PRECEDS_OTHER;
            }

            return expirationDateAscendingCompare;
        }

        private bool GetIsValid()
        {
            // Requires a non-empty id, a sender and at least one valuable; the PlayerId check runs
            // only once isValid has confirmed that From is not null.
            bool isValid = !string.IsNullOrEmpty(GiftId) && From != null && Valuables != null && Valuables.Count > 0;

            if (Source == SourceType.Player && isValid)
            {
                isValid &= !string.IsNullOrEmpty(From.PlayerId);
            }

            return isValid;
        }

        public bool IsValid
        {
            get { return GetIsValid(); }
        }
	}
}
