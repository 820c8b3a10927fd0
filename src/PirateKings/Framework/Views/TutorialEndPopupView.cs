using System;
using JellyTools.Extensions;

namespace PirateKings.Framework.Views
{
    /// <summary>
    /// The end of tutorial popup: the player claims the tutorial's reward.
    /// </summary>
    public class TutorialEndPopupView : BasePopupView
    {
        public event Action ClaimClicked;

        public void OnClaimClick()
        {
            ClaimClicked.SafeInvoke();
        }
    }
}
