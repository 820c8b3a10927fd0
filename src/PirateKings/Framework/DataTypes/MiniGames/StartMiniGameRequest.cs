/*
 * Base for mini game start requests, fixing the game type at construction.
 */
namespace PirateKings.Framework.DataTypes.MiniGames
{
    public abstract class StartMiniGameRequest
    {
        protected StartMiniGameRequest(MiniGameNameType type)
        {
            Type = type;
        }

        public MiniGameNameType Type { get; private set; }
    }
}
