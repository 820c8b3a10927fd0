using System;

/// <summary>
/// The wheel as the HUD and commands see it: its spin start and end, and the spin button.
/// </summary>
public interface IWheel
{
    event Action<bool> OnSpinStarterd;
    event Action<WheelSegmentEconomy> OnFinishSpin;

    bool IsSpinning { get; }

    void SetButtonVisibility(bool isVisible);
}
