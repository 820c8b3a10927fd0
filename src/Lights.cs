/*
 * Animates light effects by stepping the material's _MainTex texture offset across a sheet of
 * light states inside a coroutine loop. Animate stops any running loop and starts the chosen one,
 * and OnEnable restarts DefaultType when AutoStart is set. The horizontal offset is a column index
 * times LightChangeStep, and the running patterns also shift vertically by 0.166666 per step.
 */
using System.Collections;
using UnityEngine;

//Lights happens to be a perfect name for a script that's used to create various winter light effects :)
public class Lights : MonoBehaviour
{
    public float LightChangeStep = 0.25f;
    public int TurnedOnStep = 1;
    public int TurnedOffStep;
    public int OffOnStep = 2;
    public int OffOffStep = 3;
    public float WalkingAntsDelay = 0.5f;
    public float BlinkDelay = 0.3f;

    public bool AutoStart;
    public AnimationType DefaultType;

    Material _material;

    bool _revAnimation;

    public enum AnimationType
    {
        WalkingAnts2,
        WalkingAnts3,
        WalkingAnts3Rev,
        Blink
    };

    private void Awake()
    {
        _material = GetComponent<Renderer>().material;
    }

    private void OnEnable()
    {
        if (AutoStart)
        {
            Animate(DefaultType);
        }
    }

    #region AnimationManipulation

    public void Animate(AnimationType type)
    {
        // _material is set in Awake; without it no coroutine starts.
        if (_material == null)
        {
            return;
        }
        
        // Stops the previous loop so that only one pattern writes the offset at a time.
        StopAllCoroutines();

        switch (type)
        {
            case AnimationType.WalkingAnts2:
                StartCoroutine(AnimateWalkingAnts2());
                break;
            case AnimationType.WalkingAnts3:
                // Set before StartCoroutine, because the coroutine reads _revAnimation once when
                // it starts.
                _revAnimation = false;
                StartCoroutine(AnimateWalkingAnts3());
                break;
            case AnimationType.WalkingAnts3Rev:
                _revAnimation = true;
                StartCoroutine(AnimateWalkingAnts3());
                break;
            case AnimationType.Blink:
                StartCoroutine(AnimateBlink());
                break;
        }
    }

    #endregion

    IEnumerator AnimateBlink()
    {
        while (true)
        {
            PlayTurnedOff();
            yield return new WaitForSeconds(BlinkDelay);
            PlayTurnedOn();
            yield return new WaitForSeconds(BlinkDelay);
        }
    }

    IEnumerator AnimateWalkingAnts2()
    {
        while (true)
        {
            PlayOffOn(0);
            yield return new WaitForSeconds(WalkingAntsDelay);
            PlayOffOn(1);
            yield return new WaitForSeconds(WalkingAntsDelay);
        }
    }

    IEnumerator AnimateWalkingAnts3()
    {
        // Forward steps give rows 2, 3, 4 (0+2, 1+2, 2+2); reversed gives 2, 1, 0.
        var dir = 1;

        if (_revAnimation)
        {
            dir = -1;
        }

        while (true)
        {
            PlayOffOffOn(0 * dir + 2);
            yield return new WaitForSeconds(WalkingAntsDelay);
            PlayOffOffOn(1 * dir + 2);
            yield return new WaitForSeconds(WalkingAntsDelay);
            PlayOffOffOn(2 * dir + 2);
            yield return new WaitForSeconds(WalkingAntsDelay);
        }
    }

    #region Change_states

    void PlayTurnedOff()
    {
        // With defaults, off is x = 0 × 0.25 = 0 and on is x = 1 × 0.25 = 0.25.
        _material.SetTextureOffset("_MainTex", new Vector2(TurnedOffStep * LightChangeStep, 0));
    }

    void PlayTurnedOn()
    {
        _material.SetTextureOffset("_MainTex", new Vector2(TurnedOnStep * LightChangeStep, 0));
    }

    void PlayOffOn(int change)
    {
        // Fixed column x = 0.5; change 1 moves y to 0.166666.
        _material.SetTextureOffset("_MainTex", new Vector2(2 * LightChangeStep, change * 0.166666f));
    }

    void PlayOffOffOn(int change)
    {
        // Fixed column x = 0.75; row 4 gives y = 0.666664.
        _material.SetTextureOffset("_MainTex", new Vector2(3 * LightChangeStep, change * 0.166666f));
    }

    #endregion
}
