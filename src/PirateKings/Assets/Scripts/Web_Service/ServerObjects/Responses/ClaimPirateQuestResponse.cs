/*
 * Response carrying one PirateQuest in NewQuest beside the base fields.
 */
using PirateKings.Framework.DataTypes.PirateQuests;

namespace PirateKings.Assets.Scripts.Web_Service.ServerObjects.Responses
{
	public class ClaimPirateQuestResponse : BaseServerResponse
	{
	    public PirateQuest NewQuest;
	}
}
