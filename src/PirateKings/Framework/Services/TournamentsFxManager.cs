/*
 * PlayClaimTournamentPrizeEffect starts a coroutine and returns a promise that it resolves once
 * every prize has played. For each prize the animator gets a trigger named after its valuable
 * type, the coroutine waits _prizeEffectSeconds and then the matching HUD balance is updated.
 */
using System.Collections;
using System.Collections.Generic;
using RSG;
using UnityEngine;
using Web_Service.ServerObjects.DataObjects;

namespace PirateKings.Framework.Services
{
    /// <summary>
    /// Plays a tournament's or challenge's prizes one by one (the prize's effect, then its balance on the HUD
    /// is refreshed from the latest player state the server sent).
    /// </summary>
    public class TournamentsFxManager : MonoBehaviour, ITournamentsFxManager
    {
        /// <summary>
        /// Example: a Cash prize fires the animator trigger "ClaimCash".
        /// </summary>
        private const string PRIZE_TRIGGER_FORMAT = "Claim{0}";

        [SerializeField] private Animator _prizeAnimator;
        [SerializeField] private float _prizeEffectSeconds = 1f;

        [Inject]
        public CKMClient CkmClient { get; set; }

        public IPromise PlayClaimTournamentPrizeEffect(List<TournamentValuableGift> prizes)
        {
            var promise = new Promise();
            StartCoroutine(PlayPrizes(prizes, promise));
            return promise;
        }

        private IEnumerator PlayPrizes(List<TournamentValuableGift> prizes, Promise promise)
        {
            // With a null list the promise resolves within StartCoroutine's first step, before the
            // caller receives it.
            if (prizes != null)
            {
                foreach (var prize in prizes)
                {
                    _prizeAnimator.SetTrigger(string.Format(PRIZE_TRIGGER_FORMAT, prize.Valuable));
                    yield return new WaitForSeconds(_prizeEffectSeconds);
                    UpdateBalance(prize);
                }
            }

            promise.Resolve();
        }

        private void UpdateBalance(TournamentValuableGift prize)
        {
            // Cash and spins are set to the latest player image's totals, slot coins are added by
            // the prize's amount cast to int, and valuable types without a case change nothing.
            switch (prize.Valuable)
            {
                case GiftValuableType.Cash:
                    GUIManager.Instance.UpdateCash(CkmClient.LatestPlayerImage.Cash, true);
                    break;

                case GiftValuableType.Spins:
                    SpinBar.Instance.UpdateSpinsBarVisual(CkmClient.LatestPlayerImage.Spins);
                    break;

                case GiftValuableType.SlotCoin:
                    SlotMachine.Instance.AddCoins((int)prize.Amount);
                    break;

                case GiftValuableType.Shield:
                    WheelAnimationManager.Instance.Shield.OnRecivedFromWoodenChest();
                    break;
            }
        }
    }
}
