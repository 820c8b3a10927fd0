/*
 * Wraps the view in a ClaimDataSynchronizer and refreshes it on register and on every EachSecond
 * tick. It also mirrors the powerup decorator's faster-miners state onto the view.
 */
using PirateKings.Framework.Helpers;
using PirateKings.Framework.Services;
using PirateKings.GUI.Popups;
using strange.extensions.mediation.impl;

namespace PirateKings.Framework.Mediators
{
    /// <summary>
    /// Keeps the island's gold claim bar up to date (each second, from the island cash collector) and shows
    /// the faster-miners powerup while it runs.
    /// </summary>
    public class ClaimProgressBarMediator : Mediator
    {
        [Inject]
        public ClaimProgressBarView View { get; set; }

        [Inject]
        public ICoroutineService CoroutineService { get; set; }

        [Inject]
        public ClaimProgressBarPowerupDecorator PowerupDecorator { get; set; }

        private ClaimDataSynchronizer _claimDataSynchronizer;

        public override void OnRegister()
        {
            base.OnRegister();

            _claimDataSynchronizer = new ClaimDataSynchronizer(View);
            _claimDataSynchronizer.UpdateClaimBarData();
            // The current state is applied before subscribing, because the change event only
            // delivers later changes.
            View.SetFasterMinersEffect(PowerupDecorator.IsFasterMinersActive);

            CoroutineService.EachSecond += OnEachSecond;
            PowerupDecorator.FasterMinersStateChanged += View.SetFasterMinersEffect;
        }

        public override void OnRemove()
        {
            base.OnRemove();

            // Both subscriptions are removed here, matching the two added in OnRegister.
            CoroutineService.EachSecond -= OnEachSecond;
            PowerupDecorator.FasterMinersStateChanged -= View.SetFasterMinersEffect;
        }

        private void OnEachSecond()
        {
            // Each tick hands the whole refresh to the synchronizer; the mediator itself keeps no
            // progress between ticks.
            _claimDataSynchronizer.UpdateClaimBarData();
        }
    }
}
