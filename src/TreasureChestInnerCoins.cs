/*
 * Moves the coins inside the chest out of view. Awake records their starting local position and
 * caches the two required tweens. Hide plays both tweens toward FinalDist and FinalScale with the
 * same time, easing and delay, and Reset moves the coins back to the recorded position.
 */
using UnityEngine;
using JellyTools;

[RequireComponent(typeof(MoveTween))]
[RequireComponent(typeof(ScaleTween))]
public class TreasureChestInnerCoins : MonoBehaviour
{
    public float HideTime = 0.5f;
    public float HideDelay = 0.2f;
    public Easing.EaseType HideEase = Easing.EaseType.EaseInBack;

    private Vector3 _defaultPos;
    public Vector3 FinalDist;
    public Vector3 FinalScale;

    public GameObject GlowEffect;

    private MoveTween _moveTween;
    private ScaleTween _scaleTween;

    private void Awake()
    {
        _defaultPos = transform.localPosition;
        _moveTween = GetComponent<MoveTween>();
        _scaleTween = GetComponent<ScaleTween>();
    }

    public void Hide()
    {
        _moveTween.Play(FinalDist, HideTime, HideEase, HideDelay);
        _scaleTween.Play(FinalScale, HideTime, HideEase, HideDelay);
    }

    private void Reset()
    {
        transform.localPosition = _defaultPos;
    }
}
