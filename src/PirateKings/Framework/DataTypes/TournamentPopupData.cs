/*
 * Popup payload that pairs a tournament trigger with the visual data to show; both are fixed at
 * construction.
 */
using PirateKings.Framework.DataTypes.Tournaments;

namespace PirateKings.Framework.DataTypes
{
	public class TournamentPopupData : PopupData
	{
		public TournamentPopupData(TournamentPopupTrigger trigger, TournamentVisualData visualData)
		{
			this.Trigger = trigger;
			this.VisualData = visualData;
		}

		public TournamentPopupTrigger Trigger
		{
			get;
			private set;
		}

		public TournamentVisualData VisualData
		{
			get;
			private set;
		}
	}
}
