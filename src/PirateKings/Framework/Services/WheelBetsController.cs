/*
 * Keeps the island's ordered list of wheel bets and an index into it. SetNewWheelPrices replaces
 * the list, resets the index to the first bet and hands the segment economies to the Wheel
 * singleton. IncreaseBet and DecreaseBet, reached directly or through the controls view's click
 * events, move the index one step. ApplyBet then pushes the chosen multiplier and spins cost to
 * the controls view and to each wheel segment's mediator, pairing segments with the wheel's
 * economies by position.
 */
using System.Collections.Generic;
using JellyTools;
using PirateKings.Framework.Mediators;
using PirateKings.Framework.Views;
using PirateKings.Web_Service.ServerObjects.Wheel;

namespace PirateKings.Framework.Services
{
    /// <summary>
    /// The wheel's bet: the player steps the bet multiplier up and down the bets the island allows (each bet
    /// multiplies a spin's result and costs its spins); the wheel's segments show the multiplier.
    /// </summary>
    public class WheelBetsController : IWheelBetsController
    {
        /// <summary>
        /// Never empty once the constructor has run, because SetNewWheelPrices adds an x1 bet when
        /// none arrive; the indexers below rely on that.
        /// </summary>
        private readonly List<WheelBetMultiplier> _bets = new List<WheelBetMultiplier>();
        private readonly PirateKingWheelView _wheelView;
        private readonly PirateKingsSpinBetControlsView _controlsView;
        private BetWheelsData _betWheelsData;
        /// <summary>
        /// Stays within 0 to _bets.Count - 1; only SetNewWheelPrices, ResetToDefaultBet,
        /// IncreaseBet and DecreaseBet change it.
        /// </summary>
        private int _currentBetIndex;

        public WheelBetsController(BetWheelsData betWheelsData, PirateKingWheelView wheelView, PirateKingsSpinBetControlsView controlsView)
        {
            _wheelView = wheelView;
            _controlsView = controlsView;
            // Only sets the data and resets the index; no view is refreshed until ApplyBet runs
            // through ResetToDefaultBet, SyncWheelVisualAfterSwitch or a bet step.
            SetNewWheelPrices(betWheelsData);

            if (_controlsView != null)
            {
                _controlsView.IncreaseBetClicked += OnIncreaseBetClicked;
                _controlsView.DecreaseBetClicked += OnDecreaseBetClicked;
            }
        }

        #region IWheelBetsController

        public WheelBetMultiplier CurrentWheelBetMultiplier
        {
            get { return _bets[_currentBetIndex]; }
        }

        public int CurrentBetMultiplier
        {
            get { return CurrentWheelBetMultiplier.Multiplier; }
        }

        public int CurrentMaxBetMultiplier
        {
            // Reads the last entry, so this is the largest multiplier only when the bets arrive in
            // ascending order.
            get { return _bets[_bets.Count - 1].Multiplier; }
        }

        public IList<WheelBetMultiplier> Bets
        {
            // Returns the controller's own list, so a caller that edits it changes the bets the
            // index walks.
            get { return _bets; }
        }

        public BetWheelsData BetWheelsData
        {
            get { return _betWheelsData; }
        }

        // The island's bets and wheel segments come with the login and with each completed island; with none sent,
        // the x1 bet (one spin a spin) is there
        public void SetNewWheelPrices(BetWheelsData betWheelsData)
        {
            _betWheelsData = betWheelsData;
            _bets.Clear();
            if (betWheelsData != null && betWheelsData.Bets != null)
            {
                _bets.AddRange(betWheelsData.Bets);
            }
            if (_bets.Count == 0)
            {
                _bets.Add(new WheelBetMultiplier(1, 1));
            }
            // The bet goes back to the first entry on every new price set, and the views are not
            // updated here.
            _currentBetIndex = 0;

            Wheel wheel = Wheel.Instance;
            // Without segments the wheel keeps the economies it already had, while the bets are
            // still replaced.
            if (wheel != null && betWheelsData != null && betWheelsData.Segments != null)
            {
                wheel.SetSegmentsEconomy(betWheelsData.Segments);
            }
        }

        public void ResetToDefaultBet(bool animate)
        {
            bool wasIncreased = _currentBetIndex > 0;
            _currentBetIndex = 0;
            // The last argument tells the segments whether the change was a raise. From index 2,
            // wasIncreased is true, so it passes false (a drop). Already at index 0, it passes
            // true.
            ApplyBet(animate, !wasIncreased);
        }

        public void SyncWheelVisualAfterSwitch()
        {
            ApplyBet(false, false);
        }

        public bool IncreaseBet()
        {
            if (_currentBetIndex >= _bets.Count - 1)
            {
                return false;
            }

            _currentBetIndex++;
            ApplyBet(true, true);
            return true;
        }

        public bool DecreaseBet()
        {
            if (_currentBetIndex <= 0)
            {
                return false;
            }

            _currentBetIndex--;
            ApplyBet(true, false);
            return true;
        }

        #endregion

        #region Private

        private void OnIncreaseBetClicked()
        {
            IncreaseBet();
        }

        private void OnDecreaseBetClicked()
        {
            DecreaseBet();
        }

        private void ApplyBet(bool animate, bool betWasIncreased)
        {
            WheelBetMultiplier bet = CurrentWheelBetMultiplier;
            Debugger.Log("Wheel bet " + bet);

            if (_controlsView != null)
            {
                // The buttons follow the index. With 3 bets at index 0, decrease is disabled and
                // increase enabled; at index 2 it is the other way round.
                _controlsView.SetBet(bet.Multiplier, bet.SpinsCost, _currentBetIndex > 0, _currentBetIndex < _bets.Count - 1);
            }

            Wheel wheel = Wheel.Instance;
            // The controls view has already been updated at this point, so only the segment update
            // is skipped.
            if (_wheelView == null || wheel == null)
            {
                return;
            }

            WheelSegmentEconomy[] economies = wheel.Segments;
            WheelBetSegmentView[] segments = _wheelView.Segments;
            // Stops at the shorter of the two arrays, so extra segments or extra economies are
            // left untouched.
            for (int i = 0; i < segments.Length && i < economies.Length; i++)
            {
                // Segments that are null or have no WheelBetSegmentMediator are skipped without
                // stopping the loop.
                WheelBetSegmentMediator mediator = segments[i] != null ? segments[i].GetComponent<WheelBetSegmentMediator>() : null;
                if (mediator == null)
                {
                    continue;
                }

                if (animate)
                {
                    mediator.ApplyBetMultiplierWithAnimation(bet.Multiplier, bet.SpinsCost, economies[i], betWasIncreased);
                }
                else
                {
                    mediator.ApplyBetMultiplier(bet.Multiplier, bet.SpinsCost, economies[i]);
                }
            }
        }

        #endregion
    }
}
