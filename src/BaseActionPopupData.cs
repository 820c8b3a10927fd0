using System;

/// <summary>
/// An action popup to show: its kind, the player it's about, the amount and what to do when it closes.
/// </summary>
public class BaseActionPopupData
{
    public BaseActionPopupData(ActionQueueType type, Action onClosed = null, SimplePlayer player = null, long amount = 0)
    {
        Type = type;
        OnClosed = onClosed;
        Player = player;
        Amount = amount;
    }

    public ActionQueueType Type { get; private set; }

    public Action OnClosed { get; private set; }

    public SimplePlayer Player { get; private set; }

    public long Amount { get; private set; }

    /// <summary>
    /// Seconds after which the popup hides by itself (0: it stays until closed).
    /// </summary>
    public float AutoHideTimeout { get; set; }
}
