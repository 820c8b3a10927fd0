using JellyTools;
using PirateKings.Game.Gameplay;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace PirateKings.Framework
{
    /// <summary>
    /// The game's entry point (scene 0): starts the bootstrapper context, whose services live for the whole run,
    /// keeps itself across scene loads, then loads the preloader scene.
    /// </summary>
    public class BootstrapperContextView : strange.extensions.context.impl.ContextView
    {
        public AvatarMaterialContainer AvatarMaterials;

        private BootstrapperContext _context;

        /// <summary>
        /// Starts up the bootstrapper context for the Pirate Kings Game
        /// </summary>
        private void Awake()
        {
            DontDestroyOnLoad(gameObject);

            _context = new BootstrapperContext(this);
            context = _context;
        }

        private void Start()
        {
            _context.InitializeOnStart();

            Debugger.Log("Bootstrapper: services ready, loading the preloader");
            SceneManager.LoadScene(PirateKingsSceneIndexes.Preloader);
        }
    }
}
