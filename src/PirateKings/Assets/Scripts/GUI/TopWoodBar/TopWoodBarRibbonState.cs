/*
 * Three ribbon states; Close is zero and so is the default.
 */
namespace PirateKings.Assets.Scripts.GUI.TopWoodBar
{
	public enum TopWoodBarRibbonState
	{
		Close,
		Up,
		Down
	}
}
