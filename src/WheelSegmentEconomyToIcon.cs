using System;
using UnityEngine;

/// <summary>
/// The icon shown on wheel segments of one economy type (set in the gameplay scene).
/// </summary>
[Serializable]
public class WheelSegmentEconomyToIcon
{
    public WheelEconomyType EconomyType;
    public Sprite Icon;
}
