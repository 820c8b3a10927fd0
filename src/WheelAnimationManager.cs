using UnityEngine;

/// <summary>
/// The animated objects around the wheel: the player's shield dome shown by the wheel.
/// </summary>
public class WheelAnimationManager : JellySingleton<WheelAnimationManager, WheelAnimationManager>
{
    public Shield Shield;
}
