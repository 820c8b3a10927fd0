/*
 * Holds the sprites used by the challenge counter bar and popup in a ScriptableObject, exposed as
 * a lazily loaded singleton. On first access, Instance loads the asset from Resources. If no asset
 * is found, it creates an empty in-memory instance, whose sprites are then null; IsAllDataSet
 * reports whether every field is filled.
 */
using UnityEngine;

namespace PirateKings.Framework.ScriptableObjectTypes
{
    public class ChallengeVisualAssetsBundle : ScriptableObject
    {
        const string DATA_FILE_PATH = "Assets/Resources/Challenges/ChallengeVisualAssetsBundle.asset";
        const string DATA_FILE_NAME = "ChallengeVisualAssetsBundle.asset";
        const string DATA_FILE_NAME_NO_EXT = "ChallengeVisualAssetsBundle";
        /// <summary>
        /// Resources.Load path: relative to a Resources folder and without the .asset extension.
        /// </summary>
        const string TARGET_RESOURCE_PATH = "Challenges/ChallengeVisualAssetsBundle";
        const string DATA_FILE_PARENT_FOLDER = "Assets/Resources";
        const string DATA_FILE_FOLDER_NAME = "Challenges";
        const string DATA_FOLDER = "Assets/Resources/Challenges";
        
        public string Id;
        [Header("Counter Bar")]
        public Sprite CounterPointsSprite;
        
        [Header("Popup View")]
        public Sprite PopupPointsHighlightedSprite;
        public Sprite PopupPointsNotHighlightedSprite;
        public Sprite PopupHeaderSprite;
        public Sprite PopupExplanationBoxSprite;
        public Sprite PopupRedirectButtonSprite;

        
        public void InitializeDefaults()
        {
        }
        
        /// <summary>
        /// True only when Id is non-empty and all six sprites are assigned. The fallback instance
        /// fails this, because InitializeDefaults sets nothing.
        /// </summary>
        public bool IsAllDataSet => 
            !string.IsNullOrEmpty(Id) &&
            CounterPointsSprite != null &&
            PopupPointsHighlightedSprite != null &&
            PopupPointsNotHighlightedSprite != null &&
            PopupHeaderSprite != null &&
            PopupExplanationBoxSprite != null &&
            PopupRedirectButtonSprite != null;
        
        
        private static ChallengeVisualAssetsBundle _instance;
        public static ChallengeVisualAssetsBundle Instance
        {
            get
            {
                // Unity's overloaded == also treats a destroyed object as null, so a destroyed
                // instance is loaded again.
                if (_instance == null)
                {
                    _instance = Resources.Load<ChallengeVisualAssetsBundle>(TARGET_RESOURCE_PATH);
                    if (_instance == null)
                    {
                        // The fallback exists only in memory and is cached, so later accesses
                        // return it without retrying the load.
                        _instance = CreateInstance<ChallengeVisualAssetsBundle>();
                        _instance.InitializeDefaults();
                    }
                }
                return _instance;
            }
        }
    }
}
