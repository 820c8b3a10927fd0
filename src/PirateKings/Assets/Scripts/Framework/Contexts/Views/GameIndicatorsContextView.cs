/*
 * Creates and starts the game indicators context in Awake, then sets the indicator Animator's
 * IsVisible flag to true.
 */
using UnityEngine;
using UnityEngine.UI;
using PirateKings.Framework.Services.Decorators;

namespace PirateKings.Assets.Scripts.Framework.Contexts.Views
{
    public class GameIndicatorsContextView : strange.extensions.context.impl.ContextView
    {
        [SerializeField]
        public Animator _indicatorsViewAnimator;

        private void Awake()
        {
            context = new PirateKings.Framework.GameIndicatorsContext(this);
            context.Start();

            // The animator must be assigned in the inspector; this runs only after the context has
            // started.
            _indicatorsViewAnimator.SetBool("IsVisible", true);
        }
    }
}
