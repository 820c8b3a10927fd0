/// <summary>
/// The player was attacked while online: by whom and how.
/// </summary>
public class AttackedByActionPopupData : BaseActionPopupData
{
    public AttackedByActionPopupData(AttackNewsData attackData, SimplePlayer attacker)
        : base(ActionQueueType.AttackedBy, null, attacker)
    {
        AttackData = attackData;
    }

    public AttackNewsData AttackData { get; private set; }
}
