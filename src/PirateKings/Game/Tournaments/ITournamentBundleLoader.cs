namespace PirateKings.Game.Tournaments
{
    /// <summary>
    /// The loader of the tournaments' visual asset bundles, bound by the prelogin context (TournamentBundleLoader).
    /// No code in this part of the game asks it for a bundle: it has no members yet.
    /// </summary>
    public interface ITournamentBundleLoader
    {
    }
}
