/*
 * Start request for the pick-until-fail mini game, carrying its prepared outcome data.
 */
using PirateKings.Framework.DataTypes.MiniGames.PickUntilFail;

namespace PirateKings.Framework.DataTypes.MiniGames
{
    public class StartPickUntilFailRequest : StartMiniGameRequest
    {
        public MiniGamePickUntilFailData Data { get; private set; }

        public StartPickUntilFailRequest(MiniGamePickUntilFailData data) : base(MiniGameNameType.PickUntilFail)
        {
            Data = data;
        }
    }
}
