using UnityEngine;

/// <summary>
/// A Jelly tween that scales the object (local scale) to a target over time.
/// </summary>
public class ScaleTween : Vector3JellyTween
{
    protected override Vector3 Value
    {
        get { return transform.localScale; }
        set { transform.localScale = value; }
    }
}
