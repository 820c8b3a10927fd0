/*
 * Keeps the cash, spins and shields view in step with the player. On register it subscribes to the
 * client's server responses and to the game manager's spin changes, then shows the client's latest
 * player image if there is one. Each response that carries a player state repaints all three
 * values, while a spins change repaints only the spins. OnRemove drops both subscriptions, and
 * each removal is guarded against a null source.
 */
using JellyTools;
using PirateKings.Assets.Scripts.Framework.Views.Player;
using strange.extensions.mediation.impl;

namespace PirateKings.Assets.Scripts.Framework.Mediators.Player
{
    /// <summary>
    /// Keeps the player resources status bar up to date: from the latest player image, every server response that
    /// carries the player's state, and every change of the spins count.
    /// </summary>
    public class PlayerResourcesStatusBarMediator : Mediator
    {
        [Inject]
        public PlayerResourcesStatusBarView View { get; set; }

        private CKMClient _ckmClient;

        public override void OnRegister()
        {
            base.OnRegister();

            _ckmClient = JellyServiceLocator.CkmClient;
            // Removing before adding keeps a repeated OnRegister from subscribing the handler
            // twice, which would repaint twice per response.
            _ckmClient.OnServerResponse -= OnServerResponse;
            _ckmClient.OnServerResponse += OnServerResponse;

            GameManager.Instance.SpinsChanged -= OnSpinsChanged;
            GameManager.Instance.SpinsChanged += OnSpinsChanged;

            // This is null until the client has received a player, and the bar then stays unset
            // until the first response with a player state.
            global::Player player = _ckmClient.LatestPlayerImage;
            if (player != null)
            {
                ShowPlayer(player);
            }
        }

        public override void OnRemove()
        {
            if (_ckmClient != null)
            {
                _ckmClient.OnServerResponse -= OnServerResponse;
            }

            if (GameManager.Instance != null)
            {
                GameManager.Instance.SpinsChanged -= OnSpinsChanged;
            }

            base.OnRemove();
        }

        private void OnServerResponse(BaseServerResponse response)
        {
            // Responses without a player state are ignored, so the last shown values remain.
            if (response != null && response.PlayerState != null)
            {
                ShowPlayer(response.PlayerState);
            }
        }

        private void OnSpinsChanged(int spins)
        {
            View.SetSpins(spins);
        }

        private void ShowPlayer(global::Player player)
        {
            View.SetCash(player.Cash);
            View.SetSpins(player.Spins);
            View.SetShields(player.Shields);
        }
    }
}
