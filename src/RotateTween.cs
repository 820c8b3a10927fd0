using UnityEngine;

/// <summary>
/// A Jelly tween that rotates the object (local euler angles) to a target over time.
/// </summary>
public class RotateTween : Vector3JellyTween
{
    protected override Vector3 Value
    {
        get { return transform.localEulerAngles; }
        set { transform.localEulerAngles = value; }
    }
}
