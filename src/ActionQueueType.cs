/// <summary>
/// The kinds of action popups (results of actions, shown one after the other).
/// </summary>
public enum ActionQueueType
{
    Attack,
    AttackedBy,
    StolenBy,
    FriendRequest
}
