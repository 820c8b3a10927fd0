/*
 * Three cash display formats; Max4Digits is zero and so is the default.
 */
namespace PirateKings.Assets.Scripts.Framework.Helpers.CashDisplay
{
	public enum CashFormatType
	{
		Max4Digits,
		MillionsOnly,
		OneDigitAfterDecimalPoint
	}
}
