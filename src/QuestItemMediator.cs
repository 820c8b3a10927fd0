/*
 * Mediates one quest item in the pirate quests UI. It keeps that item's PirateQuest data, pushes
 * it to the view, and forwards skip and claim clicks to the quests manager. Each click locks
 * input. The lock is released when the matching animator event fires at the end of the skip or
 * complete animation, or at once when a claim fails. Claim-result and progress events from the
 * manager are filtered by quest type, so only this item's quest updates it.
 */
using System;
using Experiments.PirateKings.Animation;
using strange.extensions.mediation.impl;
using PirateKings.Assets.Scripts.Framework.Services;
using PirateKings.Framework.DataTypes.PirateQuests;
using JellyTools;
using PirateKings.Input;
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class QuestItemMediator : Mediator
{
    [Inject]
    public QuestItemView View { get; set; }

    [Inject]
    public PirateKings.Framework.Services.ICoroutineService CoroutineService { get; set; }

    [Inject]
    public AudioManager AudioManager { get; set; }

    [Inject] 
    public IPirateQuestsManager PirateQuestsManager { get; set; }
    
    private Animator _animator;
    
    /// <summary>
    /// The quest this item shows. It is null until InitiateQuestItem or an update call, and the
    /// claim-result and progress handlers ignore events while it is null.
    /// </summary>
    private PirateQuest _pirateQuestData;

    private AnimatorEventTriggersController _animatorEventTriggersController;

    /// <summary>
    /// Lock from the last skip or claim click; every unlock path releases whichever lock is stored
    /// here.
    /// </summary>
    private InputLockObject _inputLock;
    
    /// <summary>
    /// Set when the skip animation's end event fires and cleared by OnEndSkipQuest.
    /// </summary>
    private bool _hasSkipAnimationEnded = false;

    public override void OnRegister()
    {
        // Must be cached before SubscribeToEvents, which builds the animator event controllers
        // from it.
        _animator = GetComponent<Animator>();
        
        SubscribeToEvents();
    }

    public void InitiateQuestItem(PirateQuest questItemData)
    {
        // Null input is logged and ignored, leaving the previous data in place.
        if (questItemData == null)
        {
            Debugger.Log("Quest item data null", Debugger.LogLevelType.Error);
            return;
        }
        
        UpdateAndSetQuestItemData(questItemData);
    }

    public void UpdateAndSetQuestItemData(PirateQuest questItemData)
    {
        _pirateQuestData = questItemData;
        
        View.SetQuestItem(_pirateQuestData);
    }

    public void UpdateQuestItemData(PirateQuest questItemData)
    {
        // Stores the data without redrawing the view.
        _pirateQuestData = questItemData;
    }

    #region Events
    private void SubscribeToEvents()
    {
        // Removing each handler before adding it keeps one subscription per event if this runs
        // again.
        View.SkipButtonClicked -= OnSkipButtonClicked;
        View.SkipButtonClicked += OnSkipButtonClicked;
        
        View.ClaimButtonClicked -= OnClaimButtonClicked;
        View.ClaimButtonClicked += OnClaimButtonClicked;

        PirateQuestsManager.EndClaimReward -= OnEndClaimReward;
        PirateQuestsManager.EndClaimReward += OnEndClaimReward;

        PirateQuestsManager.QuestProgress -= OnQuestProgressUpdated;
        PirateQuestsManager.QuestProgress += OnQuestProgressUpdated;
        
        SubscribeToExitSkipQuestAnimation();
        SubscribeToExitCompleteQuestAnimation();

    }

    public void OnEndSkipQuest(PirateQuestType type, bool isSuccess)
    {
        // A failed skip changes nothing. After a successful skip, the button follows CanSkipQuest,
        // and the item is redrawn here only if the skip animation already ended; otherwise the
        // animation's end event does the redraw.
        if (!isSuccess)
        {
            return;
        }
        
        View.SetSkipButtonInteractablity(PirateQuestsManager.CanSkipQuest);

        if (_hasSkipAnimationEnded)
        {
            View.SetQuestItem(_pirateQuestData);
            _hasSkipAnimationEnded = false;
        }
    }
    
    private void SubscribeToExitSkipQuestAnimation()
    {
        _animatorEventTriggersController = new AnimatorEventTriggersController(_animator,
            new[]
            {
                new AnimatorEventTriggerData("SkipQuest", null, () =>
                {
                    // Runs when the animator's SkipQuest event fires: it marks the animation as
                    // ended for OnEndSkipQuest, redraws from the stored quest, hides the loader
                    // and releases the skip click's input lock.
                    _hasSkipAnimationEnded = true;
                    View.SetQuestItem(_pirateQuestData);
                    View.SetLoaderState(false);
                    JellyServiceLocator.InputManager.UnlockInput(_inputLock);
                })
            });
    }

    private void SubscribeToExitCompleteQuestAnimation()
    {
        _animatorEventTriggersController = new AnimatorEventTriggersController(_animator,
            new[]
            {
                new AnimatorEventTriggerData("CompleteQuest", null, () =>
                {
                    // On the CompleteQuest animator event, the item is redrawn and the claim
                    // click's input lock is released.
                    View.SetQuestItem(_pirateQuestData);
                    JellyServiceLocator.InputManager.UnlockInput(_inputLock);
                })
            });
    }

    private void OnClaimButtonClicked()
    {
        // Input stays locked until the claim result reports failure or the CompleteQuest animator
        // event fires.
        _inputLock = JellyServiceLocator.InputManager.LockInput(new InputLockRequest(InputMode.None, name, "ClaimQuest"));
        
        AudioManager.PlayFX(AudioManager.SoundFXType.UIClick);
        PirateQuestsManager.ClaimQuestReward(_pirateQuestData.Type);
    }

    private void OnEndClaimReward(PirateQuestClaimResult pirateQuestClaimResult)
    {
        // Every item hears the same manager event, so results for other quests are ignored.
        var thisIsTheClaimedQuest = _pirateQuestData != null && pirateQuestClaimResult.Type == _pirateQuestData.Type;

        if (!thisIsTheClaimedQuest)
        {
            return;
        }
        
        if (!pirateQuestClaimResult.Success)
        {
            JellyServiceLocator.InputManager.UnlockInput(_inputLock);
            return;
        }
        
        // After a successful claim, the input lock stays held until the CompleteQuest animator
        // event.
        View.ClaimReward(_pirateQuestData.QuestReward.RewardType);
    }

    public void OnSkipButtonClicked()
    {
        _inputLock = JellyServiceLocator.InputManager.LockInput(new InputLockRequest(InputMode.None, name, "SkipQuest"));
        
        View.SkipQuest();
        PirateQuestsManager.SkipQuest(_pirateQuestData.Type);
    }

    private void OnQuestProgressUpdated(PirateQuestType type, int newProgress, int targetProgress)
    {
        if (_pirateQuestData == null || type != _pirateQuestData.Type)
        {
            return;
        }

        // Writes into the stored quest object and redraws. For example, an update of (this type,
        // 4, 10) shows progress 4 of goal 10.
        _pirateQuestData.QuestGoal = targetProgress;
        _pirateQuestData.QuestProgress = newProgress;
        UpdateAndSetQuestItemData(_pirateQuestData);
    }

    #endregion

    public override void OnRemove()
    {
        // Unsubscribes from the view and manager events added in SubscribeToEvents.
        UnsubscribeToEvents();
    }

    private void UnsubscribeToEvents()
    {
        View.SkipButtonClicked -= OnSkipButtonClicked;
        View.ClaimButtonClicked -= OnClaimButtonClicked;
        
        PirateQuestsManager.EndClaimReward -= OnEndClaimReward;
        PirateQuestsManager.QuestProgress -= OnQuestProgressUpdated;
    }
}
