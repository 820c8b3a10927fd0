/*
 * Creates and starts a MiniGameLauncherContext in Awake and calls its InitializeOnStart in Unity's
 * Start.
 */
using UnityEngine;
using PirateKings.Framework.Services;

namespace PirateKings.Framework
{
    /// <summary>
    /// The Pirate Kings Entry point for MVCS Context.
    /// </summary>
    public class MiniGameLauncherContextView : strange.extensions.context.impl.ContextView
    {
        [SerializeField]
        private MiniGameFxManager _miniGameFxManager;
        private MiniGameLauncherContext _context;

        private void Awake()
        {
            // The inspector-assigned fx manager is handed to the context through its constructor.
            _context = new MiniGameLauncherContext(this, _miniGameFxManager);
            context = _context;
            context.Start();
        }

        private void Start()
        {
            _context.InitializeOnStart();
        }
    }
}
