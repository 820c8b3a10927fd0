namespace Assets.Scripts.Web_Service.ServerObjects
{
    /// <summary>
    /// Represents a completed island information. 
	/// Upgrade level is the same as regular items - where 0 == upgrade level 1
    /// </summary>
    public class CompletedIslandData
    {
        /// <summary>
        /// Both fields are bytes, so index and level are each limited to 0–255.
        /// </summary>
        public byte IslandIndex;
        public byte UpgradeLevel;

        public CompletedIslandData(byte islandIndex, byte upgradeLevel)
        {
            IslandIndex = islandIndex;
            UpgradeLevel = upgradeLevel;
        }

        public CompletedIslandData()
        {
        }
    }
}
