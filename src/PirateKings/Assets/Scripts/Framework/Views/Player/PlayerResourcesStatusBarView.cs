/*
 * Writes cash, spins and shields into three UI texts. Cash and spins use the N0 format with group
 * separators, so 1234567 shows as 1,234,567 in an en-US culture, while shields is written plain.
 */
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;

namespace PirateKings.Assets.Scripts.Framework.Views.Player
{
    /// <summary>
    /// The status bar of the player's resources: cash, spins and shields.
    /// </summary>
    public class PlayerResourcesStatusBarView : View
    {
        [SerializeField]
        private Text _cashText;

        [SerializeField]
        private Text _spinsText;

        [SerializeField]
        private Text _shieldsText;

        public void SetCash(long cash)
        {
            _cashText.text = cash.ToString("N0");
        }

        public void SetSpins(int spins)
        {
            _spinsText.text = spins.ToString("N0");
        }

        public void SetShields(int shields)
        {
            // Written without separators, so 1500 shows as 1500.
            _shieldsText.text = shields.ToString();
        }
    }
}
