/*
 * Turns a cash amount into text according to the format type given at construction. MillionsOnly
 * writes whole millions. OneDigitAfterDecimalPoint always shortens to K/M/B/T with one decimal.
 * Every other type writes the full number below ten thousand and shortens with two decimals above
 * it.
 */
using System;
using System.Globalization;

namespace PirateKings.Assets.Scripts.Framework.Helpers.CashDisplay
{
	/// <summary>
	/// Cash as text in one of the CashFormatType formats: at most 4 digits (then K/M/B), whole millions, or one
	/// digit after the decimal point.
	/// </summary>
	public class CashFormatter : ICashFormatter
	{
		/// <summary>
		/// The index is the number of thousand-divisions made; past trillions the loop stops at
		/// "T", so larger amounts keep growing in front of it.
		/// </summary>
		private static readonly string[] Suffixes = { string.Empty, "K", "M", "B", "T" };

		private readonly CashFormatType _formatType;

		public CashFormatter(CashFormatType formatType)
		{
			_formatType = formatType;
		}

		public string GetText(Int64 number)
		{
			switch (_formatType)
			{
				case CashFormatType.MillionsOnly:
					// Integer division truncates, so 2,999,999 shows as "2M"; below a million the
					// full number is written with comma grouping.
					return number >= 1000000L
						? (number / 1000000L).ToString("#,0", CultureInfo.InvariantCulture) + "M"
						: number.ToString("#,0", CultureInfo.InvariantCulture);
				case CashFormatType.OneDigitAfterDecimalPoint:
					return Shorten(number, "0.#");
				default:
					// Within ±9,999 the full number is written, e.g. "9,999"; from 10,000 it is
					// shortened, so 12,340 becomes 12.34 and then "12.34K".
					return number < 10000L && number > -10000L
						? number.ToString("#,0", CultureInfo.InvariantCulture)
						: Shorten(number, "0.##");
			}
		}

		private static string Shorten(long number, string format)
		{
			double value = number;
			int suffix = 0;
			// Divides by 1000 while the magnitude is still at least 1000, e.g. 5,600,000 takes two
			// steps to 5.6 and index 2, giving "M".
			while (Math.Abs(value) >= 1000d && suffix < Suffixes.Length - 1)
			{
				value /= 1000d;
				suffix++;
			}
			return value.ToString(format, CultureInfo.InvariantCulture) + Suffixes[suffix];
		}
	}
}
