using System;
using JellyTools.Extensions;
using PirateKings.Assets.Scripts.Framework.DataTypes.Powerups.ConcretePowerups;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace PirateKings.Assets.Scripts.Framework.Views.Powerups
{
    /// <summary>
    /// The double-hit powerup button: watch a rewarded video to get a double hit; shows the powerup while it's active.
    /// </summary>
    public class DoubleHitPowerupView : View
    {
        [SerializeField] private GameObject _icon;
        [SerializeField] private GameObject _watchButton;
        [SerializeField] private GameObject _activeState;

        public event Action OnWatchButtonClick;

        public GameObject Icon
        {
            get { return _icon; }
        }

        public void SetPowerup(DoubleHitPowerup powerup)
        {
            bool isActive = powerup.IsActive;
            _activeState.SetActive(isActive);
            _watchButton.SetActive(!isActive);
        }

        public void ResetPowerupView()
        {
            _activeState.SetActive(false);
            _watchButton.SetActive(true);
        }

        // Button click (UI event)
        public void WatchButtonClicked()
        {
            OnWatchButtonClick.SafeInvoke();
        }
    }
}
