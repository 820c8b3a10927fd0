/// <summary>
/// Drives the store button's Animator between a default look, a disabled look and an MGAP look, and
/// keeps the button's interactable flag in step. Requests fire Animator triggers, but the current
/// state is recorded only when the animator reports entering one of the three named states through
/// an event trigger controller built on each enable. _isMgapMode latches to true on the first MGAP
/// request. It is pushed into the animator's bool on enable and again each time the MGAP state is
/// entered. SetState sends requests through UpdateVisualState, which ignores a request for the
/// state already recorded.
/// </summary>
public class TopBarStoreButton : UnityEngine.MonoBehaviour
{
    private const string TO_DISABLED_ANIMATION_TRIGGER = "ToDisabled";
    private const string TO_MGAP_ANIMATION_TRIGGER = "ToMGAP";
    private const string TO_DEFAULT_ANIMATION_TRIGGER = "ToDefault_Immediate";
    private const string TO_MGAP_ANIMATION_IMMEDIATE_TRIGGER = "ToMGAP_Immediate";

    private const string DISABLED_ANIMATION_STATE_NAME = "StoreButtonDisabledState";
    private const string DEFAULT_ANIMATION_STATE_NAME = "StoreButtonDefaultState";
    private const string MGAP_ANIMATION_STATE_NAME = "StoreButtonMGAPState";
    
    private const string IS_MGAP_MODE_ANIMATION_PARAMETER_NAME = "IsMGAPMode";

    [UnityEngine.SerializeField]
    private UnityEngine.UI.Button _storeButton;
    [UnityEngine.SerializeField]
    private UnityEngine.Animator _storeButtonAnimator;

    private TopBarStoreButtonState _previousVisualState;

    private Experiments.PirateKings.Animation.AnimatorEventTriggersController _animatorEventController;
    private bool _isMgapMode;

    /// <summary>
    /// A fresh event controller is made on each enable, and OnDisable disposes it, so the state
    /// callbacks are only active while the button is enabled.
    /// </summary>
    public void OnEnable()
    {
        SubscribeToEvents();
        
        UpdateMgapParameterState(_isMgapMode);
        UpdateVisualState(_previousVisualState);
    }

    public void OnDisable ()
    {
        UnsubscribeFromEvents();
    }

    private void SubscribeToEvents()
    {
        var triggerDataArray = new Experiments.PirateKings.Animation.AnimatorEventTriggerData[]
        {
            new Experiments.PirateKings.Animation.AnimatorEventTriggerData(DISABLED_ANIMATION_STATE_NAME, OnEnteredDisabledState),
            new Experiments.PirateKings.Animation.AnimatorEventTriggerData(DEFAULT_ANIMATION_STATE_NAME, OnEnteredDefaultState),
            new Experiments.PirateKings.Animation.AnimatorEventTriggerData(MGAP_ANIMATION_STATE_NAME, OnEnteredMGAPState)
        };

        _animatorEventController = new Experiments.PirateKings.Animation.AnimatorEventTriggersController(_storeButtonAnimator, triggerDataArray);
    }

    private void UnsubscribeFromEvents()
    {
        if (_animatorEventController != null)
        {
            _animatorEventController.Dispose();
        }
    }

    public void SetState(bool isEnabled)
    {
        _storeButton.interactable = isEnabled;

        // When turning on from the disabled look, it goes back to MGAP if that mode was ever set,
        // otherwise to default. If the last look was not disabled, that look is kept.
        var enabledState = _previousVisualState != TopBarStoreButtonState.Disabled
            ? _previousVisualState
            : (_isMgapMode ? TopBarStoreButtonState.MGAP : TopBarStoreButtonState.Default);
        var state = isEnabled ? enabledState : TopBarStoreButtonState.Disabled;
        UpdateVisualState(state);
    }

    public void UpdateVisualState(TopBarStoreButtonState state)
    {
        // The comparison is against the last state the animator entered, not the last one
        // requested, so a repeated request made while a transition is still running fires its
        // trigger again.
        if (_previousVisualState == state)
        {
            return;
        }

        switch (state)
        {
            case TopBarStoreButtonState.Default:
                SetAnimatorTrigger(TO_DEFAULT_ANIMATION_TRIGGER);
                break;
            case TopBarStoreButtonState.Disabled:
                SetAnimatorTrigger(TO_DISABLED_ANIMATION_TRIGGER);
                break;
            case TopBarStoreButtonState.MGAP:
                // Once set, nothing in this class clears it.
                _isMgapMode = true;
                
                // Coming from the disabled look uses the immediate MGAP trigger; from any other
                // look the normal MGAP trigger is used.
                if (_previousVisualState == TopBarStoreButtonState.Disabled)
                {
                    SetAnimatorTrigger(TO_MGAP_ANIMATION_IMMEDIATE_TRIGGER);
                }
                else
                {
                    SetAnimatorTrigger(TO_MGAP_ANIMATION_TRIGGER);
                }
                
                break;
        }
    }

    public void OnButtonClicked()
    {
        GUIManager.Instance.PremiumStoreToShowOnOpen("CashBar");
    }

    private void SetAnimatorTrigger(string triggerName)
    {
        _storeButtonAnimator.SetTrigger(triggerName);
    }

    private void UpdateMgapParameterState(bool isMgapMode)
    {
        _storeButtonAnimator.SetBool(IS_MGAP_MODE_ANIMATION_PARAMETER_NAME, isMgapMode);
    }

    /// <summary>
    /// Animator callbacks are the only places _previousVisualState is written.
    /// </summary>
    private void OnEnteredDisabledState()
    {
        _previousVisualState = TopBarStoreButtonState.Disabled;
    }

    private void OnEnteredDefaultState()
    {
        _previousVisualState = TopBarStoreButtonState.Default;
    }

    private void OnEnteredMGAPState()
    {
        _previousVisualState = TopBarStoreButtonState.MGAP;
        // Re-applies the mode flag each time this state is entered, so the animator's parameter
        // stays in step with the latched mode.
        UpdateMgapParameterState(_isMgapMode);
    }
}
