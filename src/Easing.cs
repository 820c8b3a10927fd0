/*
 * Maps a tween's linear progress to eased progress. Ease clamps t to 0..1 and applies the chosen
 * curve, and the four-argument overload scales that result between from and to. Bounce and an
 * integer Pow loop support the bounce, cubic and quintic curves, and any unlisted type falls back
 * to linear.
 */
using UnityEngine;

/// <summary>
/// The easing curves of the Jelly tweens: maps the linear progress of a tween (0..1) to the eased progress.
/// </summary>
public static class Easing
{
    public enum EaseType
    {
        Linear,
        EaseInQuad,
        EaseInOutQuad,
        EaseOutCubic,
        QuinticEaseInOut,
        EaseOutCirc,
        EaseInBack,
        EaseOutElastic,
        EaseInOutBounce
    }

    private const float BACK_OVERSHOOT = 1.70158f;

    public static float Ease(EaseType easeType, float t)
    {
        t = Mathf.Clamp01(t);

        switch (easeType)
        {
            case EaseType.EaseInQuad:
                return t * t;
            case EaseType.EaseInOutQuad:
                // Both halves meet at 0.5. At t = 0.75 this gives -1 + (4 - 1.5) * 0.75 = 0.875.
                return t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t;
            case EaseType.EaseOutCubic:
                return 1f + Pow(t - 1f, 3);
            case EaseType.QuinticEaseInOut:
                return t < 0.5f ? 16f * Pow(t, 5) : 1f + 16f * Pow(t - 1f, 5);
            case EaseType.EaseOutCirc:
                return Mathf.Sqrt(1f - (t - 1f) * (t - 1f));
            case EaseType.EaseInBack:
                // Dips below 0 before rising, for example t = 0.2 gives about -0.046.
                return t * t * ((BACK_OVERSHOOT + 1f) * t - BACK_OVERSHOOT);
            case EaseType.EaseOutElastic:
                // The endpoints are returned as they are, so 0 and 1 map exactly.
                return t <= 0f || t >= 1f ? t : Mathf.Pow(2f, -10f * t) * Mathf.Sin((t * 10f - 0.75f) * (2f * Mathf.PI / 3f)) + 1f;
            case EaseType.EaseInOutBounce:
                return t < 0.5f ? 0.5f * (1f - Bounce(1f - 2f * t)) : 0.5f * (1f + Bounce(2f * t - 1f));
            default:
                return t;
        }
    }

    public static float Ease(EaseType easeType, float from, float to, float t)
    {
        return from + (to - from) * Ease(easeType, t);
    }

    private static float Bounce(float t)
    {
        if (t < 1f / 2.75f)
        {
            return 7.5625f * t * t;
        }

        if (t < 2f / 2.75f)
        {
            t -= 1.5f / 2.75f;
            return 7.5625f * t * t + 0.75f;
        }

        if (t < 2.5f / 2.75f)
        {
            t -= 2.25f / 2.75f;
            return 7.5625f * t * t + 0.9375f;
        }

        // The last arc ends at 1: Bounce(1) gives 7.5625 * (0.125 / 2.75)^2 + 0.984375 = 1.
        t -= 2.625f / 2.75f;
        return 7.5625f * t * t + 0.984375f;
    }

    /// <summary>
    /// Uses repeated multiplication for a non-negative power. An odd power keeps a negative value's
    /// sign, which the cubic and quintic curves rely on.
    /// </summary>
    private static float Pow(float value, int power)
    {
        float result = 1f;
        for (int i = 0; i < power; i++)
        {
            result *= value;
        }

        return result;
    }
}
