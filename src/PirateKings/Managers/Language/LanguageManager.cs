/*
 * Keeps an index into a fixed table of eight languages, and the code and name properties read from
 * that index. SetDeviceLanguageByFeatureFlag must run first, since it sets the flag that
 * SetNextLanguage checks and saves the chosen code. Changing language saves the code, sends it to
 * the server, and then refreshes localized data through GetLanguage, whose response fills
 * WoodenChestData.
 */
using System;
using Assets.Scripts.Web_Service.ServerObjects.Responses;
using JellyTools;
using PirateKings.Assets.Scripts.Web_Service.ServerObjects;
using UnityEngine;

namespace PirateKings.Managers.Language
{
    /// <summary>
    /// Chooses the game's language: with the language feature on, the device language on the first run and the
    /// saved choice after it; English otherwise. The settings menu cycles through the languages; the choice is saved
    /// and sent to the game server, which answers the localized data (wooden chest texts) with GetLanguage.
    /// </summary>
    public class LanguageManager : ILanguageManager
    {
        private struct LanguageInfo
        {
            public string Code;
            public string Name;
            public SystemLanguage SystemLanguage;

            public LanguageInfo(string code, string name, SystemLanguage systemLanguage)
            {
                Code = code;
                Name = name;
                SystemLanguage = systemLanguage;
            }
        }

        /// <summary>
        /// Order matters: index 0 is the fallback for every failed lookup, and SetNextLanguage
        /// cycles through the entries in this order.
        /// </summary>
        private static readonly LanguageInfo[] SupportedLanguages =
        {
            new LanguageInfo("en", "English", SystemLanguage.English),
            new LanguageInfo("es", "Spanish", SystemLanguage.Spanish),
            new LanguageInfo("fr", "French", SystemLanguage.French),
            new LanguageInfo("de", "German", SystemLanguage.German),
            new LanguageInfo("it", "Italian", SystemLanguage.Italian),
            new LanguageInfo("pt", "Portuguese", SystemLanguage.Portuguese),
            new LanguageInfo("ru", "Russian", SystemLanguage.Russian),
            new LanguageInfo("tr", "Turkish", SystemLanguage.Turkish),
        };

        private const int DEFAULT_LANGUAGE_INDEX = 0;

        /// <summary>
        /// Stays a valid index into SupportedLanguages, since every assignment comes from a lookup,
        /// the default, or a modulo of the table length.
        /// </summary>
        private int _currentLanguageIndex = DEFAULT_LANGUAGE_INDEX;

        public bool IsLanguageFeatureOn { get; private set; }

        public string CurrentLanguageCode
        {
            get { return SupportedLanguages[_currentLanguageIndex].Code; }
        }

        public string CurrentLanguageName
        {
            get { return SupportedLanguages[_currentLanguageIndex].Name; }
        }

        public ChestClientData WoodenChestData { get; private set; }

        public void SetDeviceLanguageByFeatureFlag(bool isLanguageFeatureOn, bool isFirstTime)
        {
            IsLanguageFeatureOn = isLanguageFeatureOn;

            if (!isLanguageFeatureOn)
            {
                _currentLanguageIndex = DEFAULT_LANGUAGE_INDEX;
            }
            else if (isFirstTime || string.IsNullOrEmpty(SaveManager.SavedLanguage))
            {
                // A device language that is not in the table falls back to index 0, English.
                _currentLanguageIndex = GetIndexOfSystemLanguage(Application.systemLanguage);
            }
            else
            {
                // Matched case-insensitively, so "EN" finds English; an unknown code falls back to
                // index 0.
                _currentLanguageIndex = GetIndexOfCode(SaveManager.SavedLanguage);
            }

            // Saved on every branch, so with the feature off the stored code becomes en, and a
            // later non-first run with the feature on restores English rather than the device
            // language.
            SaveManager.SavedLanguage = CurrentLanguageCode;
            Debugger.Log("LanguageManager: language " + CurrentLanguageCode + (isLanguageFeatureOn ? string.Empty : " (language feature off)"));
        }

        public void SetNextLanguage()
        {
            if (!IsLanguageFeatureOn)
            {
                return;
            }

            // Wraps from the last entry to the first: from Turkish at index 7, (7 + 1) % 8 gives
            // 0, English.
            _currentLanguageIndex = (_currentLanguageIndex + 1) % SupportedLanguages.Length;
            SaveManager.SavedLanguage = CurrentLanguageCode;
            Debugger.Log("LanguageManager: switched to " + CurrentLanguageCode);

            var ckmClient = JellyServiceLocator.CkmClient;
            if (ckmClient != null)
            {
                // The SetLanguage response itself is ignored; the follow-up GetLanguage, passed no
                // callback, only refreshes WoodenChestData.
                ckmClient.SetLanguage(CurrentLanguageCode, response => GetLanguage(null));
            }
        }

        public void GetLanguage(Action<GetLanguageResponse> callback)
        {
            // On an invalid response WoodenChestData keeps its earlier value; the callback runs in
            // either case and gets the raw response.
            JellyServiceLocator.CkmClient.GetLanguage(response =>
            {
                if (response.IsValid)
                {
                    WoodenChestData = response.WoodenChest;
                }
                else
                {
                    Debugger.Log("LanguageManager: GetLanguage failed", Debugger.LogLevelType.Warn);
                }

                if (callback != null)
                {
                    callback(response);
                }
            });
        }

        /// <summary>
        /// Returns the first matching entry, or the default index when none matches.
        /// </summary>
        private static int GetIndexOfSystemLanguage(SystemLanguage systemLanguage)
        {
            for (int i = 0; i < SupportedLanguages.Length; i++)
            {
                if (SupportedLanguages[i].SystemLanguage == systemLanguage)
                {
                    return i;
                }
            }

            return DEFAULT_LANGUAGE_INDEX;
        }

        private static int GetIndexOfCode(string code)
        {
            for (int i = 0; i < SupportedLanguages.Length; i++)
            {
                if (string.Equals(SupportedLanguages[i].Code, code, StringComparison.OrdinalIgnoreCase))
                {
                    return i;
                }
            }

            return DEFAULT_LANGUAGE_INDEX;
        }
    }
}
