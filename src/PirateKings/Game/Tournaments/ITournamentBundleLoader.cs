using PirateKings.Framework.DataTypes;
using RSG;

namespace PirateKings.Game.Tournaments
{
    /// <summary>
    /// The loader of the tournaments' visual asset bundles, bound by the prelogin context (TournamentBundleLoader).
    /// </summary>
    public interface ITournamentBundleLoader
    {
        IPromise<TournamentVisualData> LoadTournamentAssets(string bundleName, int bundleVersion);
    }
}
