/*
 * Three purchase outcomes; Success is the zero default, followed by Failure and Canceled.
 */
namespace PirateKings.Assets.Scripts.Framework.DataTypes.Billing
{
	public enum BuyProductResultType
	{
		Success,
		Failure,
		Canceled
	}
}
