/*
 * Mock settings for the pick-until-fail mini game: the click results and a wheel bet multiplier.
 * They are stored in a ScriptableObject and read through a lazy Resources singleton that falls
 * back to an empty in-memory instance.
 */
using PirateKings.Framework.DataTypes.MiniGames.AfterPurchase3Chests;
using UnityEngine;

namespace PirateKings.Framework.ScriptableObjectTypes
{
    public class MiniGamePickUntilFailMockData : ScriptableObject
    {
        const string DATA_FILE_PATH = "Assets/Resources/MiniGames/MiniGamePickUntilFailMockData.asset";
        const string DATA_FILE_NAME = "MiniGamePickUntilFailMockData.asset";
        const string DATA_FILE_NAME_NO_EXT = "MiniGamePickUntilFailMockData";
        const string TARGET_RESOURCE_PATH = "MiniGames/MiniGamePickUntilFailMockData";
        const string DATA_FILE_PARENT_FOLDER = "Assets/Resources";
        const string DATA_FILE_FOLDER_NAME = "MiniGames";
        const string DATA_FOLDER = "Assets/Resources/MiniGames";

        public int[] ClickResults;
        /// <summary>
        /// Defaults to 1. The fallback instance also carries 1, since the field initializer runs on
        /// CreateInstance and InitializeDefaults changes nothing.
        /// </summary>
        public int WheelBetMultiplier = 1;

        public void InitializeDefaults()
        {
        }
        
        private static MiniGamePickUntilFailMockData _instance;
        public static MiniGamePickUntilFailMockData Instance
        {
            get
            {
                // Cached after the first access, whether the instance was loaded or created.
                if (_instance == null)
                {
                    _instance = Resources.Load<MiniGamePickUntilFailMockData>(TARGET_RESOURCE_PATH);
                    if (_instance == null)
                    {
                        _instance = CreateInstance<MiniGamePickUntilFailMockData>();
                        _instance.InitializeDefaults();
                    }
                }
                return _instance;
            }
        }
    }
}
