/*
 * Thin wrapper over Unity PlayerPrefs that ignores null or empty keys, stores bools as ints and
 * objects as JSON strings, and writes to disk only when a commit flag is set or CommitSaves is
 * called.
 */
using JellyTools.Logs;
using UnityEngine;

namespace JellyTools.SaveManger
{
    public static class JellySaveManager
    {
        public static void DeleteKey(string key, bool saveToDisk = false)
        {
            if (string.IsNullOrEmpty(key))
                return;

            PlayerPrefs.DeleteKey(key);

            if (saveToDisk)
                CommitSaves();
        }

        public static void SaveString(string key, string toSave, bool commitSaves = false)
        {
            // A null or empty value is not saved at all, so it cannot overwrite an existing entry;
            // DeleteKey is the way to clear one.
            if (string.IsNullOrEmpty(toSave) || string.IsNullOrEmpty(key))
                return;

            PlayerPrefs.SetString(key, toSave);

            if (commitSaves)
                CommitSaves();
        }

        public static void SaveBool(string key, bool toSave, bool commitSaves = false)
        {
            if (string.IsNullOrEmpty(key))
                return;

            // Stored as 1 or 0 and read back with Load(key, int), since this class has no bool
            // Load. The inner call passes no commit flag, so the disk is written at most once, by
            // the check below.
            SaveInt(key, toSave ? 1 : 0);
            if (commitSaves)
                CommitSaves();
        }

        public static void SaveInt(string key, int toSave, bool commitSaves = false)
        {
            if (string.IsNullOrEmpty(key))
                return;

            PlayerPrefs.SetInt(key, toSave);
            if (commitSaves)
                CommitSaves();
        }

        public static void SaveFloat(string key, float toSave, bool commitSaves = false)
        {
            if (string.IsNullOrEmpty(key))
                return;

            PlayerPrefs.SetFloat(key, toSave);
            if (commitSaves)
                CommitSaves();
        }

        public static void SaveObject(string key, object toSave, bool commitSaves = false)
        {
            if (toSave == null || string.IsNullOrEmpty(key))
                return;

            // If serialization yields null or empty, an error is logged and nothing is written,
            // leaving any earlier value under the key unchanged.
            var serialized = JsonUtil.Serialize(toSave);

            if (string.IsNullOrEmpty(serialized))
            {
                JellyLog.Log("SaveManager.Save(object): Failed to serialize object {0}.", LogLevelType.Error, toSave);
                return;
            }

            SaveString(key, serialized);
            if (commitSaves)
                CommitSaves();
        }

        /// <summary>
        /// PlayerPrefs keeps changes in memory until Save; without a commit they reach disk only
        /// when Unity saves them itself, for example on quit.
        /// </summary>
        public static void CommitSaves()
        {
            PlayerPrefs.Save();
        }

        /// <summary>
        /// Each Load overload returns the default for a null or empty key and otherwise defers to
        /// PlayerPrefs, which also returns the default when the key is absent.
        /// </summary>
        public static string Load(string key, string defaultValue)
        {
            if (string.IsNullOrEmpty(key))
                return defaultValue;

            return PlayerPrefs.GetString(key, defaultValue);
        }

        public static int Load(string key, int defaultValue)
        {
            if (string.IsNullOrEmpty(key))
                return defaultValue;

            return PlayerPrefs.GetInt(key, defaultValue);
        }

        public static float Load(string key, float defaultValue)
        {
            if (string.IsNullOrEmpty(key))
                return defaultValue;

            return PlayerPrefs.GetFloat(key, defaultValue);
        }

        public static T Load<T>(string key, T defaultValue) where T : class
        {
            if (string.IsNullOrEmpty(key))
                return defaultValue;

            // A missing key and an empty stored string both fall back to the default; for any
            // other string, JsonUtil.Deserialize's result is returned as it is.
            var serialized = PlayerPrefs.GetString(key, null);
            if (string.IsNullOrEmpty(serialized))
                return defaultValue;

            return JsonUtil.Deserialize<T>(serialized);
        }
    }
}
