/*
 * Response with a PirateQuest list and a CanSkip flag beside the base fields.
 */
using System.Collections.Generic;
using PirateKings.Framework.DataTypes.PirateQuests;

namespace PirateKings.Assets.Scripts.Web_Service.ServerObjects.Responses
{
	public class GetPirateQuestsRespose : BaseServerResponse
	{
		public List<PirateQuest> Quests;
        public bool CanSkip;
    }
}
