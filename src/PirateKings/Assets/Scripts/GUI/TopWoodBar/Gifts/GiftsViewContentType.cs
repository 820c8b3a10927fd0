/*
 * Two gift view modes: Send is zero and Collect is one.
 */
namespace PirateKings.Assets.Scripts.GUI.TopWoodBar.Gifts
{
	public enum GiftsViewContentType
	{
		Send,
		Collect
	}
}
