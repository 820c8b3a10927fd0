using UnityEngine;

/// <summary>
/// A Jelly tween that moves the object (world position) to a target over time.
/// </summary>
public class MoveTween : Vector3JellyTween
{
    protected override Vector3 Value
    {
        get { return transform.position; }
        set { transform.position = value; }
    }
}
