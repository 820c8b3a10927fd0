/*
 * A transition waits for any running one, marks the target as TransitioningState, raises
 * OnTransitionStart and the bus's start report, eases the camera to the target state's camera
 * position, snaps it there, makes the target CurrentState, clears TransitioningState and then
 * raises OnTransitionEnd, the bus's end report and the completion callback, in that order.
 * TransitionPromised runs the same coroutine behind a promise. Init sets CurrentState to
 * StartState.
 */
using System;
using System.Collections;
using JellyTools;
using RSG;
using UnityEngine;

/// <summary>
/// The game screen's camera state machine: moves the game camera between the screens of the game (wheel, slot machine,
/// my island, attack, steal, other player's island, main menu) and reports the start and end of each transition.
/// </summary>
public class TransitionManager : JellySingleton<TransitionManager, TransitionManager>
{
    public enum TransitionState
    {
        Wheel,
        SlotMachine,
        MyIslandView,
        Steal,
        Attack,
        ViewIsland,
        MainMenu,
        None
    }

    public enum TransitionTrigger
    {
        None,
        Swipe,
        Button
    }

    [Serializable]
    public class StateCameraPosition
    {
        public TransitionState State;
        public Transform CameraPosition;
    }

    public Transform GameCamera;
    public StateCameraPosition[] StatePositions;
    public float TransitionTime = 0.5f;
    public Easing.EaseType TransitionEase = Easing.EaseType.EaseInOutQuad;
    public TransitionState StartState = TransitionState.Wheel;

    /// <summary>start state, end state, seconds until the transition ends</summary>
    public event Action<TransitionState, TransitionState, float> OnTransitionStart;

    public event Action<TransitionState> OnTransitionEnd;

    private TransitionState _currentState;
    /// <summary>
    /// None means idle; IsTransitioning and the wait at the start of TransitionTo rely on it.
    /// </summary>
    private TransitionState _transitioningState = TransitionState.None;

    public TransitionState CurrentState
    {
        get { return _currentState; }
    }

    /// <summary>The state being transitioned to, None when no transition runs.</summary>
    public TransitionState TransitioningState
    {
        get { return _transitioningState; }
    }

    public bool IsTransitioning
    {
        get { return _transitioningState != TransitionState.None; }
    }

    /// <summary>True on the screens where the player meets other players (attack, steal, viewing an island).</summary>
    public bool IsOnMingleScreen
    {
        get
        {
            return _currentState == TransitionState.Attack
                || _currentState == TransitionState.Steal
                || _currentState == TransitionState.ViewIsland;
        }
    }

    public override void Init()
    {
        _currentState = StartState;
        _transitioningState = TransitionState.None;
    }

    public IEnumerator TransitionTo(TransitionState state)
    {
        return TransitionTo(state, TransitionTrigger.None, null);
    }

    public IEnumerator TransitionTo(TransitionState state, TransitionTrigger trigger)
    {
        return TransitionTo(state, trigger, null);
    }

    public IEnumerator TransitionTo(TransitionState state, TransitionTrigger trigger, Action onComplete)
    {
        // Several waiting callers each re-check every frame, and the first to resume after a
        // transition ends claims the camera.
        while (IsTransitioning)
        {
            yield return null;
        }

        TransitionState startState = _currentState;
        Transform target = GetCameraPosition(state);
        // Moving to the current state takes no time: the events still fire, but the camera only
        // snaps.
        float time = startState == state ? 0f : TransitionTime;

        _transitioningState = state;
        Debugger.Log(string.Format("TransitionManager: {0} -> {1} ({2})", startState, state, trigger));

        if (OnTransitionStart != null)
        {
            OnTransitionStart(startState, state, time);
        }

        JellyServiceLocator.GameplayEventBus.ReportCameraTransitionStart(startState, state);

        // Without a camera, a position for the state or any time, the easing loop is skipped and
        // the state still changes.
        if (GameCamera != null && target != null && time > 0f)
        {
            Vector3 from = GameCamera.position;
            float elapsed = 0f;
            while (elapsed < time)
            {
                elapsed += Time.deltaTime;
                // LerpUnclamped follows whatever the ease returns, even outside 0 to 1; elapsed /
                // time can pass 1 on the last frame, and the snap below sets the exact target.
                GameCamera.position = Vector3.LerpUnclamped(from, target.position, Easing.Ease(TransitionEase, elapsed / time));
                yield return null;
            }
        }

        if (GameCamera != null && target != null)
        {
            GameCamera.position = target.position;
        }

        // The state is committed before the end events, so listeners already read the new
        // CurrentState with IsTransitioning false.
        _currentState = state;
        _transitioningState = TransitionState.None;

        if (OnTransitionEnd != null)
        {
            OnTransitionEnd(state);
        }

        JellyServiceLocator.GameplayEventBus.ReportCameraTransitionEnd(state);

        if (onComplete != null)
        {
            onComplete();
        }
    }

    public IPromise TransitionPromised(TransitionState state, TransitionTrigger trigger)
    {
        var promise = new Promise();
        // promise.Resolve is the onComplete callback, so the promise resolves after the end
        // events; nothing here rejects it.
        StartCoroutine(TransitionTo(state, trigger, promise.Resolve));
        return promise;
    }

    /// <summary>
    /// Returns the first entry listed for the state; null for no list or no match leaves the camera
    /// where it is.
    /// </summary>
    private Transform GetCameraPosition(TransitionState state)
    {
        if (StatePositions == null)
        {
            return null;
        }

        foreach (StateCameraPosition statePosition in StatePositions)
        {
            if (statePosition != null && statePosition.State == state)
            {
                return statePosition.CameraPosition;
            }
        }

        return null;
    }
}
