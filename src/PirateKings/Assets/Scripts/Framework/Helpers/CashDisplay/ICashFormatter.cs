/*
 * Turns a 64-bit cash amount into the string used to display it.
 */
using System;
namespace PirateKings.Assets.Scripts.Framework.Helpers.CashDisplay
{
	public interface ICashFormatter
	{
		string GetText(Int64 number);
	}
}
