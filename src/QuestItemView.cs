/*
 * Shows one quest and turns its button clicks into plain events for another object to handle; the
 * view changes no quest state itself. SetQuestItem fills the texts and shows the claim button only
 * for completed quests. ClaimReward and SkipQuest only fire animator triggers, and the skip also
 * shows the loader.
 */
using System;
using PirateKings.Framework.DataTypes.PirateQuests;
using strange.extensions.mediation.impl;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One pirate quest of the quests list: its name, description, progress and reward, with the claim button (when
/// completed) and the skip button; plays the claim and skip animations.
/// </summary>
public class QuestItemView : View
{
    /// <summary>
    /// Filled with the reward type's enum name, so the animator needs a trigger named Claim
    /// followed by each reward type's name.
    /// </summary>
    private const string CLAIM_TRIGGER_FORMAT = "Claim{0}";
    private const string SKIP_TRIGGER = "SkipQuest";

    [SerializeField] private TextMeshProUGUI _name;
    [SerializeField] private TextMeshProUGUI _description;
    [SerializeField] private TextMeshProUGUI _progress;
    [SerializeField] private TextMeshProUGUI _reward;
    [SerializeField] private Button _claimButton;
    [SerializeField] private Button _skipButton;
    [SerializeField] private GameObject _loader;
    [SerializeField] private Animator _animator;

    public event Action ClaimButtonClicked;
    public event Action SkipButtonClicked;

    protected override void Awake()
    {
        base.Awake();
        // Every serialized reference is null-checked, so a prefab may leave any of them unset.
        if (_claimButton != null) _claimButton.onClick.AddListener(OnClaimClicked);
        if (_skipButton != null) _skipButton.onClick.AddListener(OnSkipClicked);
    }

    public void SetQuestItem(PirateQuest quest)
    {
        if (_name != null) _name.text = quest.Name;
        if (_description != null) _description.text = quest.Description;
        // Progress is clamped to the goal, so 12 of 10 shows as 10/10.
        if (_progress != null) _progress.text = string.Format("{0}/{1}", Mathf.Min(quest.QuestProgress, quest.QuestGoal), quest.QuestGoal);
        // N0 adds group separators and no decimals in the current culture, so 1500000 shows as
        // 1,500,000 under English.
        if (_reward != null && quest.QuestReward != null) _reward.text = quest.QuestReward.Amount.ToString("N0");
        if (_claimButton != null) _claimButton.gameObject.SetActive(quest.IsCompleted);
    }

    public void SetSkipButtonInteractablity(bool isInteractable)
    {
        if (_skipButton != null) _skipButton.interactable = isInteractable;
    }

    public void SetLoaderState(bool isLoading)
    {
        if (_loader != null) _loader.SetActive(isLoading);
    }

    public void ClaimReward(RewardType rewardType)
    {
        if (_animator != null) _animator.SetTrigger(string.Format(CLAIM_TRIGGER_FORMAT, rewardType));
    }

    public void SkipQuest()
    {
        // The loader stays on until SetLoaderState(false) is called; SkipQuest never hides it.
        SetLoaderState(true);
        if (_animator != null) _animator.SetTrigger(SKIP_TRIGGER);
    }

    // Button handlers
    public void OnClaimClicked()
    {
        if (ClaimButtonClicked != null) ClaimButtonClicked();
    }

    public void OnSkipClicked()
    {
        if (SkipButtonClicked != null) SkipButtonClicked();
    }
}
