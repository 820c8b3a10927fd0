namespace Web_Service.ServerObjects.DataObjects
{
    /// <summary>
    /// Where a challenge popup leads the player when it closes (ChallengeDynamicData.ChallengeRedirectAction).
    /// </summary>
    /// <remarks>None (0) is a challenge that names no redirect: it must not open the store.</remarks>
    public enum ChallengeRedirectActionType
    {
        None = 0,
        Store = 1
    }
}
