using System;

/// <summary>
/// The result of the player's attack: the target, the gold gained and what happened to the attacked item.
/// </summary>
public class AttackActionPopupData : BaseActionPopupData
{
    public AttackActionPopupData(Action onClosed, SimplePlayer target, long goldGained)
        : base(ActionQueueType.Attack, onClosed, target, goldGained)
    {
    }

    public bool IsBlocked { get; set; }

    public string AttackedItem { get; set; }

    public bool IsDestroyed { get; set; }

    public bool IsReDamaged { get; set; }
}
