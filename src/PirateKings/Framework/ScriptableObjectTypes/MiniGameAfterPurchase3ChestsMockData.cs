/*
 * Holds mock chest results for the after-purchase three-chest mini game in a ScriptableObject
 * singleton. The singleton is loaded from Resources on first access, with an empty in-memory
 * instance as the fallback when the asset is missing. Each entry gives a reward type, an amount
 * and whether that chest is won.
 */
using System;
using PirateKings.Framework.DataTypes.MiniGames.AfterPurchase3Chests;
using UnityEngine;

namespace PirateKings.Framework.ScriptableObjectTypes
{
    public class MiniGameAfterPurchase3ChestsMockData : ScriptableObject
    {
        const string DATA_FILE_PATH = "Assets/Resources/MiniGames/MiniGameAfterPurchase3ChestsMockData.asset";
        const string DATA_FILE_NAME = "MiniGameAfterPurchase3ChestsMockData.asset";
        const string DATA_FILE_NAME_NO_EXT = "MiniGameAfterPurchase3ChestsMockData";
        const string TARGET_RESOURCE_PATH = "MiniGames/MiniGameAfterPurchase3ChestsMockData";
        const string DATA_FILE_PARENT_FOLDER = "Assets/Resources";
        const string DATA_FILE_FOLDER_NAME = "MiniGames";
        const string DATA_FOLDER = "Assets/Resources/MiniGames";

        /// <summary>
        /// One entry per chest, filled in the asset.
        /// </summary>
        public MiniGameAfterPurchaseChestRewardMockData[] ChestsMockData;

        public void InitializeDefaults()
        {
        }
        
        private static MiniGameAfterPurchase3ChestsMockData _instance;
        public static MiniGameAfterPurchase3ChestsMockData Instance
        {
            get
            {
                // Loads only once; the loaded asset, or the fallback, is cached in the static
                // field.
                if (_instance == null)
                {
                    _instance = Resources.Load<MiniGameAfterPurchase3ChestsMockData>(TARGET_RESOURCE_PATH);
                    if (_instance == null)
                    {
                        _instance = CreateInstance<MiniGameAfterPurchase3ChestsMockData>();
                        _instance.InitializeDefaults();
                    }
                }
                return _instance;
            }
        }
    }
    
    /// <summary>
    /// [Serializable] lets Unity store these entries inside the asset's array; the constructor
    /// builds entries in code.
    /// </summary>
    [Serializable]
    public class MiniGameAfterPurchaseChestRewardMockData
    {
        public MiniGameAfterPurchaseRewardType GiftType;
        public long GiftAmount;
        public bool IsWon;

        public MiniGameAfterPurchaseChestRewardMockData(MiniGameAfterPurchaseRewardType giftType, long giftAmount,
            bool isWon)
        {
            GiftType = giftType;
            GiftAmount = giftAmount;
            IsWon = isWon;
        }
    }
}
