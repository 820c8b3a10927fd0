/*
 * Four view states; Opening is zero, so the default is Opening, not Closed.
 */
namespace PirateKings.Assets.Scripts.GUI.TopWoodBar
{
	public enum TopWoodBarViewState
	{
		Opening,
		Open,
		Closing,
		Closed
	}
}
