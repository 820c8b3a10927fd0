using UnityEngine.SceneManagement;

namespace PirateKings.Game.Gameplay
{
    /// <summary>
    /// Build indexes of the game's scenes.
    /// </summary>
    public static class PirateKingsSceneIndexes
    {
        public const int Bootstrapper = 0;
        public const int Preloader = 1;
        public const int Gameplay = 2;
        public const int Main = 3;

        /// <summary>
        /// True once the main game scene is loaded (after the preloader).
        /// </summary>
        public static bool IsMainSceneCurrentlyLoaded()
        {
            return SceneManager.GetSceneByBuildIndex(Main).isLoaded;
        }
    }
}
