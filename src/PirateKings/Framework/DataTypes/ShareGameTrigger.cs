/*
 * Four share triggers; MenuButton is the zero default and PromoPopup is three.
 */
namespace PirateKings.Framework.DataTypes
{
	public enum ShareGameTrigger
	{
		MenuButton,
		Attack,
		Steal,
		PromoPopup
	}
}
