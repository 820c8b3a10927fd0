namespace PirateKings.Managers.Analytics
{
    // Where the invite maties screen was opened from (analytics)
    public enum InviteMatiesSource
    {
        MyMaties,
        Leaderboard,
        Gifting,
        Attack,
        FourthShield,
        PromoPopup
    }
}
