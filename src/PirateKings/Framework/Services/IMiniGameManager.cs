using PirateKings.Framework.DataTypes.MiniGames;
using RSG;

namespace PirateKings.Framework.Services
{
    /// <summary>
    /// Starts mini games, plays their teaser and loads/unloads their scenes (MiniGameManager).
    /// </summary>
    public interface IMiniGameManager
    {
        bool IsMiniGameRunning { get; }
        bool IsMiniGameTeaserRunning { get; }
        bool IsMiniGameInProgress { get; set; }

        void PlayMiniGameTeaser(MiniGameNameType miniGameType);
        void StartMiniGame(StartMiniGameRequest request);
        IPromise LoadMiniGame(MiniGameNameType miniGameType);
        IPromise UnloadMiniGame(MiniGameNameType miniGameType);
    }
}
