using System;
using JellyTools.Extensions;
using strange.extensions.mediation.impl;

/// <summary>
/// An "add maties" button (leaderboard, gifting, attack, fourth shield): a click opens the invite maties popup.
/// </summary>
public class AddMatiesView : View
{
    public event Action ButtonClicked;

    // Button click (UI event)
    public void OnButtonClick()
    {
        ButtonClicked.SafeInvoke();
    }
}
