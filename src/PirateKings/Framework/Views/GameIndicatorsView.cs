using strange.extensions.mediation.impl;
using UnityEngine;

namespace PirateKings.Framework.Views
{
    /// <summary>
    /// The HUD's group of indicators (powerups, gifts, maties): slides them in and out.
    /// </summary>
    public class GameIndicatorsView : View
    {
        private const string IS_VISIBLE_PARAM_NAME = "IsVisible";

        [SerializeField] private Animator _indicatorsAnimator;

        public bool IsVisible
        {
            get { return _indicatorsAnimator.GetBool(IS_VISIBLE_PARAM_NAME); }
        }

        public void SetVisible(bool isVisible)
        {
            _indicatorsAnimator.SetBool(IS_VISIBLE_PARAM_NAME, isVisible);
        }
    }
}
