namespace Assets.Scripts.Web_Service
{
    /// <summary>
    /// The economy of the island just completed (FinishIslandResponse.PreviousCompletedIslandEconomy),
    /// handed on to CompletedIslandsDataManager.RegisterAdditionalEconomy.
    /// </summary>
    /// <remarks>No caller in src reads a member.</remarks>
    public class CompletedIslandEconomy
    {
    }
}
