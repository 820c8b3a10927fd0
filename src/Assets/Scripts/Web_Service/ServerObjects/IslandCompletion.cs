/*
 * Pairs a completion time with an integer island level, both as public fields.
 */
namespace Assets.Scripts.Web_Service.ServerObjects
{
	using System;

	public class IslandCompletion
	{
		public DateTime CompleteTime;
		public int IslandLevel;
	}
}
