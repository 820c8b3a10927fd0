namespace Web_Service.ServerObjects.DataObjects
{
    /// <summary>
    /// The kind of a challenge (ChallengeDynamicData.ChallengeType).
    /// </summary>
    public enum ChallengeType
    {
        Generic,
        Raffle
    }
}
