using JellyTools;
using UnityEngine;

/// <summary>
/// The first-time tutorial of the game screen: walks a new player (nothing built yet) from the wheel to his island and back,
/// shows the tutorial hand hints (TutorialAssets) for each step, keeps the step in the player prefs,
/// and reports each step change on the gameplay event bus.
/// </summary>
public class TutorialManager : JellySingleton<TutorialManager, TutorialManager>
{
    public enum TutorialState
    {
        NotStarted,
        SpinWheel,
        GoToIsland,
        ReturnToWheel,
        EndPopup,
        Ended
    }

    private const string TUTORIAL_STATE_KEY = "TutorialState";

    private TutorialState _state = TutorialState.NotStarted;
    private TransitionManager _transitionManager;

    public TutorialState State
    {
        get { return _state; }
    }

    public bool InTutorial
    {
        get { return _state != TutorialState.NotStarted && _state != TutorialState.Ended; }
    }

    public void Initialize()
    {
        var savedState = (TutorialState)PlayerPrefs.GetInt(TUTORIAL_STATE_KEY, (int)TutorialState.NotStarted);
        if (savedState == TutorialState.Ended || (savedState == TutorialState.NotStarted && !IsNewPlayer()))
        {
            SetState(TutorialState.Ended);
            return;
        }

        if (TutorialAssets.Instance != null)
        {
            TutorialAssets.Instance.Initialize();
        }

        _transitionManager = JellySingletonHolder<TransitionManager, TransitionManager>.Instance;
        if (_transitionManager != null)
        {
            _transitionManager.OnTransitionEnd -= OnTransitionEnd;
            _transitionManager.OnTransitionEnd += OnTransitionEnd;
        }

        Debugger.Log("TutorialManager: starting the tutorial at " + savedState);
        SetState(savedState == TutorialState.NotStarted ? TutorialState.SpinWheel : savedState);
    }

    /// <summary>
    /// The daily bonus box opened during the tutorial: point at the way to close it.
    /// </summary>
    public void ShowCloseDailyAnimation()
    {
        if (!InTutorial)
        {
            return;
        }

        PlayHand(TutorialAssets.HandAnimations.ClickToCloseDaily);
    }

    /// <summary>
    /// An out-of-spins popup was closed during the tutorial: the player is out of spins, so show him the way to his island.
    /// </summary>
    public void OnSpinsPopupClosed()
    {
        if (_state == TutorialState.SpinWheel)
        {
            SetState(TutorialState.GoToIsland);
        }
        else if (InTutorial)
        {
            ShowHintForState();
        }
    }

    /// <summary>
    /// The tutorial-end reward was claimed: the tutorial is over for good, and the player names his pirate.
    /// </summary>
    public void EndTutorial()
    {
        if (_state == TutorialState.Ended)
        {
            return;
        }

        if (_transitionManager != null)
        {
            _transitionManager.OnTransitionEnd -= OnTransitionEnd;
        }

        if (TutorialAssets.Instance != null)
        {
            TutorialAssets.Instance.FadeHand();
            // the new pirate's name and first avatar
            TutorialAssets.Instance.ShowEnterNamePopup();
        }

        SetState(TutorialState.Ended);
    }

    /// <summary>
    /// A new player has built nothing yet on his first island.
    /// </summary>
    private static bool IsNewPlayer()
    {
        PlayerIsland island = LoginResponseContainer.LoginResponse.Island;
        if (island == null || island.Level > 1)
        {
            return false;
        }

        foreach (IslandItem item in island)
        {
            if (item != null && item.Level > 0)
            {
                return false;
            }
        }

        return true;
    }

    private void OnTransitionEnd(TransitionManager.TransitionState endState)
    {
        switch (_state)
        {
            case TutorialState.SpinWheel:
            case TutorialState.GoToIsland:
                if (endState == TransitionManager.TransitionState.MyIslandView)
                {
                    SetState(TutorialState.ReturnToWheel);
                }
                break;
            case TutorialState.ReturnToWheel:
                if (endState == TransitionManager.TransitionState.Wheel)
                {
                    SetState(TutorialState.EndPopup);
                }
                break;
        }
    }

    private void SetState(TutorialState state)
    {
        TutorialState formerState = _state;
        _state = state;
        PlayerPrefs.SetInt(TUTORIAL_STATE_KEY, (int)state);

        if (formerState != state)
        {
            JellyServiceLocator.GameplayEventBus.ReportTutorialStateChanged(formerState, state);
        }

        ShowHintForState();
    }

    private void ShowHintForState()
    {
        switch (_state)
        {
            case TutorialState.SpinWheel:
                PlayHand(TutorialAssets.HandAnimations.PressButtonAnimation);
                break;
            case TutorialState.GoToIsland:
                PlayHand(TutorialAssets.HandAnimations.ClickToShowIsland);
                break;
            case TutorialState.ReturnToWheel:
                PlayHand(TutorialAssets.HandAnimations.ClickToShowWheel);
                break;
            case TutorialState.EndPopup:
                JellyServiceLocator.StrangePopupManager.ShowPopup(PirateKings.Framework.DataTypes.PopupNamesType.TutorialEnd);
                break;
        }
    }

    private void PlayHand(TutorialAssets.HandAnimations handAnimation)
    {
        if (TutorialAssets.Instance != null)
        {
            TutorialAssets.Instance.PlayHandAnimation(handAnimation);
        }
    }

    protected override void OnDestroy()
    {
        if (_transitionManager != null)
        {
            _transitionManager.OnTransitionEnd -= OnTransitionEnd;
        }

        base.OnDestroy();
    }
}
