/// <summary>
/// The message popups of the game (out of spins, out of cash, session expired...), by type; the popups themselves
/// derive from AbstractMessagePopup.
/// </summary>
public static class MessagePopup
{
    public enum PopupType
    {
        None,
        OutOfSpins,
        OutOfCash,
        OutOfCashTheft,
        SessionExpired,
        NoFreeSpins,
        NoFreeSpins_MaxCap,
        NoFreeSpins_Timer,
        RewardedVideo,
        PromotionUpsell,
        FacebookDisconnect,
        ChallengePrize,
        GeneralChallenge,
        RaffleChallenge,
        TournamentPrize
    }
}
