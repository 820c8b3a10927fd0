/*
 * Popup payload that carries a Statistics object, set once and read-only afterwards.
 */
namespace PirateKings.Framework.DataTypes
{
    public class GameStatisticsData : PopupData
    {
        public GameStatisticsData(Statistics gameStatistics)
        {
            GameStatistics = gameStatistics;
        }

        public Statistics GameStatistics { get; private set; }
    }
}
