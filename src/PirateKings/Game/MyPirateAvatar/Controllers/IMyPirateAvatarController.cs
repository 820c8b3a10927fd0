using System;
using Assets.Scripts.Web_Service.ServerObjects.Responses;
using PirateKings.Game.MyPirateAvatar.Response;

namespace PirateKings.Game.MyPirateAvatar.Controllers
{
    /// <summary>
    /// The player's pirate avatars feature: his avatars, the chosen one, and his pirate credits.
    /// </summary>
    public interface IMyPirateAvatarController
    {
        long PirateCreditsAmount { get; }
        bool HasAllPirates { get; }
        bool CanBuyChest { get; }

        void LoadMyPirateSettingsPromoAssets(GetAvailablePirateAvatarsListResponse response);
        void BootstrapFeature(string selectedAvatarId, UserPirateAvatar[] avatars, Action onBootstrapped);
    }
}
