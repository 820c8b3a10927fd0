/// <summary>
/// The kind of a news item sent by the server.
/// </summary>
public enum NewsType
{
    Attack,
    Steal,
    Defend,
    PromoUse,
    InviteFBFriend
}
