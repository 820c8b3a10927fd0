using System;

namespace PirateKings.Game.Tournaments
{
    /// <summary>
    /// The tournaments' bundle loader the prelogin context binds and disposes; it holds no bundle
    /// (nothing in this part of the game loads one).
    /// </summary>
    public class TournamentBundleLoader : ITournamentBundleLoader, IDisposable
    {
        public void Dispose()
        {
        }
    }
}
