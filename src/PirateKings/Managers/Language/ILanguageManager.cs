using System;
using Assets.Scripts.Web_Service.ServerObjects.Responses;
using PirateKings.Assets.Scripts.Web_Service.ServerObjects;

namespace PirateKings.Managers.Language
{
    /// <summary>
    /// The language the game plays in, and the localized server data that comes with it.
    /// </summary>
    public interface ILanguageManager
    {
        bool IsLanguageFeatureOn { get; }

        string CurrentLanguageCode { get; }

        string CurrentLanguageName { get; }

        ChestClientData WoodenChestData { get; }

        void SetDeviceLanguageByFeatureFlag(bool isLanguageFeatureOn, bool isFirstTime);

        void SetNextLanguage();

        void GetLanguage(Action<GetLanguageResponse> callback);
    }
}
