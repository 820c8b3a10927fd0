/*
 * Six share events; PromoPopupClick is zero and Steal is five.
 */
namespace PirateKings.Framework.DataTypes
{
	public enum ShareGameEvent
	{
		PromoPopupClick,
		MainMenuClick,
		AttackDamage,
		AttackDestroy,
		AttackShield,
		Steal
	}
}
