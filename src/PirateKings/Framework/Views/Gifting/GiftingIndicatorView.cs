using System;
using JellyTools.Extensions;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace PirateKings.Framework.Views.Gifting
{
    /// <summary>
    /// The gifts nav button: a badge when there are new gifts; a click opens the gift screen.
    /// </summary>
    public class GiftingIndicatorView : View
    {
        [SerializeField] private GameObject _newGiftsBadge;

        public event Action Clicked;

        public void SetHasNewGifts(bool hasNewGifts)
        {
            _newGiftsBadge.SetActive(hasNewGifts);
        }

        // Button click (UI event)
        public void OnClick()
        {
            Clicked.SafeInvoke();
        }
    }
}
