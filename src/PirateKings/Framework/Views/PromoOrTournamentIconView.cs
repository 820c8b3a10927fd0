/*
 * Hosts one of three prefabs, instantiated into its own container by whichever mode method the
 * caller picks: a tournament counter, a challenge counter or a promotional nav button. For the
 * promo button it listens once to the mediator's Initialized event and shows the button only when
 * initialization succeeds. It also reads and sets its own anchored position through the
 * RectTransform cached in Awake.
 */
using PirateKings.Assets.Scripts.Framework.Mediators.NavButtons;
using UnityEngine;

namespace PirateKings.Framework.Views
{
    public class PromoOrTournamentIconView : strange.extensions.mediation.impl.View
    {
        [SerializeField] private RectTransform _promoNavButtonContainer;
        [SerializeField] private RectTransform _tournamentCounterContainer;
        [SerializeField] private GameObject _promoNavButtonPrefab;
        [SerializeField] private GameObject _tournamentCounterPrefab;
        [SerializeField] private RectTransform _challengeCounterContainer;
        [SerializeField] private GameObject _challengeCounterPrefab;
        
        private PromotionalNavButtonMediator _promoNavButtonMediator;
        private TournamentCounterView _tournamentCounterView;
        private RectTransform _selfRectTransform;

        public Vector2 AnchoredPosition => _selfRectTransform.anchoredPosition;
        
        protected override void Awake()
        {
            base.Awake();

            // AnchoredPosition and SetAnchoredPosition use this cached RectTransform, so they need
            // Awake to have run.
            _selfRectTransform = GetComponent<RectTransform>();
        }

        protected override void OnDestroy()
        {
            if (_promoNavButtonMediator != null)
            {
                // Drops the subscription if Initialized never fired before destruction.
                _promoNavButtonMediator.Initialized -= OnPromoNavButtonInitialized;
            }
            
            base.OnDestroy();
        }

        public void SetInTournamentsMode()
        {
            // Passing false for worldPositionStays keeps the prefab's local layout inside the
            // container.
            var tournamentCounter = Instantiate(_tournamentCounterPrefab, _tournamentCounterContainer, false);

            if (tournamentCounter == null)
            {
                return;
            }
            
            _tournamentCounterView = tournamentCounter.GetComponent<TournamentCounterView>();
        }

        public void SetInChallengeMode()
        {
            // The challenge counter instance is not kept.
            Instantiate(_challengeCounterPrefab, _challengeCounterContainer, false);
        }

        public void SetInPromoNavButtonModeAfterReturn(bool showAfterInitialization = false)
        {
            var promoNavButton = Instantiate(_promoNavButtonPrefab, _promoNavButtonContainer, false);
            
            if (promoNavButton == null)
            {
                return;
            }
            
            _promoNavButtonMediator = promoNavButton.GetComponent<PromotionalNavButtonMediator>();

            // With showAfterInitialization false, the default, the button is created but never
            // shown from here; with true it waits for Initialized.
            if (!showAfterInitialization || _promoNavButtonMediator == null)
            {
                return;
            }
            
            // Removing before adding keeps a single subscription.
            _promoNavButtonMediator.Initialized -= OnPromoNavButtonInitialized;
            _promoNavButtonMediator.Initialized += OnPromoNavButtonInitialized;
        }
        
        public void SetInPromoNavButtonMode()
        {
            var promoNavButton = Instantiate(_promoNavButtonPrefab, _promoNavButtonContainer, false);
            
            if (promoNavButton == null)
            {
                return;
            }

            _promoNavButtonMediator = promoNavButton.GetComponent<PromotionalNavButtonMediator>();

            if (_promoNavButtonMediator != null)
            {
                _promoNavButtonMediator.Initialized -= OnPromoNavButtonInitialized;
                _promoNavButtonMediator.Initialized += OnPromoNavButtonInitialized;
            }
        }

        private void OnPromoNavButtonInitialized(bool success)
        {
            // The handler removes itself first, so Show runs at most once per subscription; a
            // failed initialization leaves the button unshown.
            _promoNavButtonMediator.Initialized -= OnPromoNavButtonInitialized;

            if (!success)
            {
                return;
            }

            _promoNavButtonMediator.Show();
        }

        public void SetAnchoredPosition(Vector2 targetPosition)
        {
            _selfRectTransform.anchoredPosition = targetPosition;
        }
    }
}
