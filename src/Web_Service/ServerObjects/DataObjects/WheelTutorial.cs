/*
 * Holds a single integer, the wheel tutorial end spins value.
 */
namespace Web_Service.ServerObjects.DataObjects
{
	public class WheelTutorial
	{
		public int WheelTutorialEndSpins;
	}
}
