using System.Collections.Generic;
using Assets.Scripts.Web_Service.ServerObjects;
using JellyTools;
using PirateKings.Assets.Scripts.Framework.DataTypes.Powerups;
using PirateKings.Assets.Scripts.Framework.DataTypes.Powerups.ConcretePowerups;

namespace Assets.Scripts.Web_Service
{
    /// <summary>
    /// The player's completed islands: each keeps producing cash into a bucket the player claims. Keeps each completed
    /// island's economy and upgrade level (from the login, and each island completed since), the bucket, and the total
    /// cash rate (sped up while the miners speed powerup is active).
    /// </summary>
    public static class CompletedIslandsDataManager
    {
        private static readonly Dictionary<byte, CompletedIslandEconomy> _economies = new Dictionary<byte, CompletedIslandEconomy>();
        private static readonly Dictionary<byte, byte> _upgradeLevels = new Dictionary<byte, byte>();
        private static int _roiDays;
        private static long _currentBucketCashAmount;
        private static float _totalCashRate;

        /// <summary>
        /// From the login: the completed islands' economies (by island index), the return-on-investment days,
        /// the islands' upgrade levels and the cash in the bucket.
        /// </summary>
        public static void Init(CompletedIslandEconomy[] economies, int roiDays, CompletedIslandData[] completedIslandsData, long currentBucketCashAmount)
        {
            _economies.Clear();
            _upgradeLevels.Clear();
            _roiDays = roiDays;
            _currentBucketCashAmount = currentBucketCashAmount;

            if (economies != null)
            {
                for (int i = 0; i < economies.Length; i++)
                {
                    _economies[(byte)i] = economies[i];
                }
            }

            if (completedIslandsData != null)
            {
                foreach (CompletedIslandData data in completedIslandsData)
                {
                    if (data != null)
                    {
                        _upgradeLevels[data.IslandIndex] = data.UpgradeLevel;
                    }
                }
            }

            UpdateCashRate();
        }

        /// <summary>
        /// An island was just completed: it joins the completed islands at upgrade level 0.
        /// </summary>
        public static void RegisterAdditionalEconomy(CompletedIslandEconomy economy, byte islandIndex)
        {
            _economies[islandIndex] = economy;
            if (!_upgradeLevels.ContainsKey(islandIndex))
            {
                _upgradeLevels[islandIndex] = 0;
            }

            UpdateCashRate();
        }

        /// <summary>
        /// Recomputes the total cash rate (after an island or a miners speed powerup changed).
        /// </summary>
        public static void UpdateCashRate()
        {
            float rate = 0f;
            foreach (KeyValuePair<byte, CompletedIslandEconomy> economy in _economies)
            {
                rate += GetIslandDailyCashRate(economy.Value, GetUpgradeLevel(economy.Key));
            }

            _totalCashRate = rate * GetMinersSpeedMultiplier();
        }

        public static long GetTotalCashRate()
        {
            return (long)_totalCashRate;
        }

        /// <summary>
        /// The pirates working the completed islands: one per upgrade level of each island (level 0 counts as 1).
        /// </summary>
        public static int GetTotalPirateAmount()
        {
            int pirates = 0;
            foreach (byte islandIndex in _economies.Keys)
            {
                pirates += GetUpgradeLevel(islandIndex) + 1;
            }
            return pirates;
        }

        public static long GetCurrentBucketCashAmount()
        {
            return _currentBucketCashAmount;
        }

        /// <summary>
        /// The upgrade level of a completed island (0 when it isn't completed or not upgraded).
        /// </summary>
        public static int GetCompletedIslandUpgradeLevel(int islandIndex)
        {
            return GetUpgradeLevel((byte)islandIndex);
        }

        private static byte GetUpgradeLevel(byte islandIndex)
        {
            byte level;
            return _upgradeLevels.TryGetValue(islandIndex, out level) ? level : (byte)0;
        }

        /// <summary>
        /// A completed island's daily cash at an upgrade level: its economy returns its worth over the ROI days.
        /// This part's CompletedIslandEconomy carries no rates, so an island adds nothing until it does.
        /// </summary>
        private static float GetIslandDailyCashRate(CompletedIslandEconomy economy, byte upgradeLevel)
        {
            if (economy == null || _roiDays <= 0)
            {
                return 0f;
            }

            return 0f;
        }

        private static float GetMinersSpeedMultiplier()
        {
            var powerupManager = JellyServiceLocator.PreloginContext == null ? null : JellyServiceLocator.PowerupManager;
            if (powerupManager == null || !powerupManager.IsPowerupActive(PowerupType.MinersSpeed))
            {
                return 1f;
            }

            var minersSpeedPowerup = powerupManager.GetPowerupImmediate<MinersSpeedPowerup>(PowerupType.MinersSpeed);
            return minersSpeedPowerup == null || minersSpeedPowerup.Multiplier <= 0f ? 1f : minersSpeedPowerup.Multiplier;
        }
    }
}
