/*
 * Turns a cash amount into text in one of two ways. GetStringForAmountKM picks the largest of
 * billion, million or thousand that the amount's magnitude reaches, divides by it and keeps at
 * most one decimal. GetStringForAmountWithPeriod prints the whole number with its thousands
 * grouped.
 */
using System.Globalization;

namespace PirateKings.Assets.Scripts.Framework.Helpers
{
    /// <summary>
    /// Cash amounts as text: shortened with K/M/B, or in full with periods between the thousands.
    /// </summary>
    public static class CashAmountFormatHelper
    {
        public static string GetStringForAmountKM(long amount)
        {
            // The unit is chosen on the magnitude so negative amounts get the same suffix; the
            // sign survives because the division below uses the signed amount.
            long absAmount = amount < 0 ? -amount : amount;
            if (absAmount >= 1000000000L)
            {
                return Shorten(amount / 1000000000d, "B");
            }
            if (absAmount >= 1000000L)
            {
                // Example: 1,540,000 becomes 1.54, which "0.#" writes as "1.5M"; 2,000,000 writes
                // as "2M" with no decimal.
                return Shorten(amount / 1000000d, "M");
            }
            if (absAmount >= 1000L)
            {
                return Shorten(amount / 1000d, "K");
            }
            return amount.ToString(CultureInfo.InvariantCulture);
        }

        public static string GetStringForAmountWithPeriod(long amount)
        {
            // Invariant grouping writes commas, which are then swapped for periods: 1234567
            // becomes "1,234,567" and then "1.234.567".
            return amount.ToString("#,0", CultureInfo.InvariantCulture).Replace(',', '.');
        }

        private static string Shorten(double value, string suffix)
        {
            return value.ToString("0.#", CultureInfo.InvariantCulture) + suffix;
        }
    }
}
