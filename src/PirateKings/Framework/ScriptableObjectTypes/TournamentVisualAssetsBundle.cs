/*
 * Holds the id and the sprites for tournament visuals as one asset loaded from Resources. Instance
 * loads the asset from the Tournaments resource path on first use and caches it. If no asset is
 * found, Instance creates an empty in-memory instance, so callers always get an object but its
 * fields may be null. Callers can check IsAllDataSet before relying on any of them.
 */
using UnityEngine;
using PirateKings;

namespace PirateKings.Framework.ScriptableObjectTypes
{
    /// <summary>
    /// This class represents all images seen across the application while in tournament mode.
    /// </summary>
    public class TournamentVisualAssetsBundle : ScriptableObject
    {

        /// <summary>
        /// Unity's overloaded null check treats a destroyed object as null, so Instance then loads
        /// it again.
        /// </summary>
        private static TournamentVisualAssetsBundle _instance;

        /// <summary>
        /// Assigns nothing, so the fallback instance keeps a null Id and null sprites, and
        /// IsAllDataSet returns false for it.
        /// </summary>
        public void InitializeDefaults()
        {

        }

        /// <summary>
        /// True only when Id is non-empty and all nine sprites are assigned, so a single missing
        /// sprite makes it false.
        /// </summary>
        public bool IsAllDataSet
        {
            get 
            { 
                return 
                    !string.IsNullOrEmpty(Id) &&
                    PointsSmallSprite != null &&
                    PointsBigSprite != null &&
                    CounterBackground != null &&
                    CounterTimerBackground != null &&
                    UpperBar != null &&
                    LowerBar != null &&
                    InfoIcon != null &&
                    CounterDefaultSprite != null &&
                    LeaderboardPointsNoColorSprite != null;
            }
        }

        public static TournamentVisualAssetsBundle Instance
        {
            get
            {
                if (_instance == null)
                {
                    // Resources.Load takes a path relative to a Resources folder and without the
                    // file extension, which is why the path has the "Tournaments/Name" form.
                    var tmpInstance = Resources.Load<TournamentVisualAssetsBundle>(TARGET_RESOURCE_PATH);
                    _instance = tmpInstance;
                    if (_instance == null)
                    {
                        // CreateInstance does not save an asset, so this object lives only in
                        // memory.
                        _instance = ScriptableObject.CreateInstance<TournamentVisualAssetsBundle>();
                        _instance.InitializeDefaults();

                    }
                }
                return _instance;


            }
        }

        #region constants
        private const string DATA_FILE_PATH = "Assets/Resources/Tournaments/TournamentVisualAssetsBundle.asset";
        private const string DATA_FILE_NAME = "TournamentVisualAssetsBundle.asset";
        private const string DATA_FILE_NAME_NO_EXT = "TournamentVisualAssetsBundle";
        /// <summary>
        /// This must match where the asset sits under a Resources folder, or Instance falls back to
        /// the empty instance without reporting an error.
        /// </summary>
        private const string TARGET_RESOURCE_PATH = "Tournaments/"+DATA_FILE_NAME_NO_EXT;
        private const string DATA_FILE_PARENT_FOLDER = "Assets/Resources";
        private const string DATA_FILE_FOLDER_NAME = "Tournaments";
        private const string DATA_FOLDER = DATA_FILE_PARENT_FOLDER + "/" + DATA_FILE_FOLDER_NAME;
        #endregion
        #region serialized variables

        /// <summary>
        /// Should be unique since used when assigning it to the PlayerState object, to keep assets in sync with the 
        /// current tournament
        /// </summary>
        public string Id;

        #region basic assets
        [Header("Basic Assets")]
        public Sprite PointsSmallSprite;
        public Sprite PointsBigSprite;
        #endregion

        #region counter bar
        [Header("Counter Bar")]
        public Sprite CounterBackground; 
        public Sprite CounterTimerBackground;
        #endregion

        #region popup
        [Header("Popup View")]
        public Sprite UpperBar;
        public Sprite LowerBar;
        public Sprite InfoIcon;
        #endregion

        #region leaderboard
        [Header("Leaderboard View")]
        public Sprite CounterDefaultSprite;
        public Sprite LeaderboardPointsNoColorSprite;
        #endregion
        #endregion
    }
}
