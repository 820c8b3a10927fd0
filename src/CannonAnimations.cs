/*
 * Shows and loads the attack cannon, sets its multiplier badge and parks the cannon ball. The show
 * and load promises resolve at once, without waiting for any animation. Init saves the ball's
 * starting local position, and ResetCannonBall restores that position before hiding the ball.
 */
using RSG;
using TMPro;
using UnityEngine;

/// <summary>
/// The player's cannon in the attack screen: shown, loaded, its multiplier badge (the bet multiplier) and the
/// cannon ball, which flies CannonBallFlyTime seconds along a curve CannonBallCurveHeight high.
/// </summary>
public class CannonAnimations : JellySingleton<CannonAnimations, CannonAnimations>
{
    private const string LOAD_ANIMATION = "CannonLoad";

    public GameObject CannonBall;
    public float CannonBallFlyTime = 1f;
    public float CannonBallCurveHeight = 5f;
    [SerializeField] private GameObject _cannonModel;
    [SerializeField] private GameObject _multiplierIndicator;
    [SerializeField] private TextMeshPro _multiplierText;

    private Vector3 _cannonBallStartPosition;

    public override void Init()
    {
        if (CannonBall != null)
        {
            _cannonBallStartPosition = CannonBall.transform.localPosition;
        }
    }

    public IPromise ShowCannon()
    {
        if (_cannonModel != null)
        {
            _cannonModel.SetActive(true);
        }

        return Promise.Resolved();
    }

    public IPromise PlayCannonLoad()
    {
        var animation = GetComponent<Animation>();
        if (animation != null)
        {
            animation.Play(LOAD_ANIMATION);
        }

        AudioManager.Instance.PlayFX(AudioManager.SoundFXType.AttackCannonRotate);
        // Each load puts the ball back at its start position and hides it.
        ResetCannonBall();
        return Promise.Resolved();
    }

    public void SetCannonMultiplierIndicator(int multiplier)
    {
        if (_multiplierIndicator != null)
        {
            // The badge appears only above x1, but the text is still set, so a multiplier of 1
            // writes "x1" on a hidden badge.
            _multiplierIndicator.SetActive(multiplier > 1);
        }

        if (_multiplierText != null)
        {
            _multiplierText.text = string.Format("x{0}", multiplier);
        }
    }

    public void ResetCannonBall()
    {
        if (CannonBall == null) return;
        CannonBall.transform.localPosition = _cannonBallStartPosition;
        CannonBall.SetActive(false);
    }
}
