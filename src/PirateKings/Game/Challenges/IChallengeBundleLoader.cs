using PirateKings.Framework.DataTypes.Challenges;
using RSG;

namespace PirateKings.Game.Challenges
{
    /// <summary>
    /// Loads a challenge's visual asset bundle (ChallengeBundleLoader).
    /// </summary>
    public interface IChallengeBundleLoader
    {
        ChallengeVisualData VisualData { get; }

        IPromise<ChallengeVisualData> LoadChallengeAssets(string bundleName, int bundleVersion);
        void ClearData();
    }
}
