namespace PirateKings.Assets.Scripts.Framework.Helpers.CashDisplay
{
	/// <summary>
	/// Creates the cash formatter of a format type.
	/// </summary>
	public static class CashFormatterFactory
	{
		public static ICashFormatter CreateCashFormatter(CashFormatType formatType)
		{
			return new CashFormatter(formatType);
		}
	}
}
