/*
 * Holds the attacked item, the result and the attack type, and ToString writes all three on one
 * readable line.
 */
using Assets.Scripts.Utils;
using System;


public class AttackNewsData
{
	#region Fields

	public IslandItemType AttackedItem;
	public AttackResult Result;
	public AttackType Type;

	#endregion

	public override string ToString()
	{
		return "Attacked item: " + AttackedItem + ", Result is: " + Result + ", attack type: " + Type;
	}
}
