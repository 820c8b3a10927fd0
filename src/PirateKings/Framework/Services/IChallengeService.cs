using PirateKings.Framework.DataTypes.Challenges;
using RSG;

namespace PirateKings.Framework.Services
{
    /// <summary>
    /// The player's active challenge: its info, rewards and visuals, claiming it (ChallengeService, MockChallengeService).
    /// </summary>
    public interface IChallengeService
    {
        bool IsInitialized { get; }
        bool HasChallenge { get; }

        void Initialize();
        IPromise<Challenge> GetChallengeInfo();
        IPromise Claim();
        IPromise DisposeChallenge();
        IPromise<ChallengeRewardsData> GetChallengeRewardsData();
        IPromise<ChallengeVisualData> GetChallengeVisualData(bool forceRetry = false);
    }
}
