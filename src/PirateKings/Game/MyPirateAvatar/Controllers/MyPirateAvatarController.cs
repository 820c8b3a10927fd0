using System;
using Assets.Scripts.Web_Service.ServerObjects.Responses;
using JellyTools;
using PirateKings.Game.MyPirateAvatar.Inventory;
using PirateKings.Game.MyPirateAvatar.Response;

namespace PirateKings.Game.MyPirateAvatar.Controllers
{
    /// <summary>
    /// The player's pirate avatars feature, started at login from the server's avatar list: his pirate credits,
    /// whether he has them all and can buy a chest, and his chosen avatar set as the inventory's current one.
    /// </summary>
    public class MyPirateAvatarController : IMyPirateAvatarController
    {
        [Inject]
        public IPirateAvatarsInventory Inventory { get; set; }

        public long PirateCreditsAmount { get; private set; }

        public bool HasAllPirates { get; private set; }

        public bool CanBuyChest { get; private set; }

        public BuyChestButton BuyChestButton { get; private set; }

        public UserPirateAvatar[] Avatars { get; private set; }

        public void LoadMyPirateSettingsPromoAssets(GetAvailablePirateAvatarsListResponse response)
        {
            PirateCreditsAmount = response.PirateCreditsAmount;
            HasAllPirates = response.HasAllPirates;
            CanBuyChest = response.CanBuyChest;
            BuyChestButton = response.BuyChestButton;
        }

        public void BootstrapFeature(string selectedAvatarId, UserPirateAvatar[] avatars, Action onBootstrapped)
        {
            Avatars = avatars ?? new UserPirateAvatar[0];
            Inventory.SetCurrentPlayerAvatar(selectedAvatarId);
            Inventory.SetOwnedAvatarCount(Avatars.Length);
            Debugger.Log(string.Format("MyPirateAvatarController: avatar {0}, {1} avatars, {2} credits", selectedAvatarId, Avatars.Length, PirateCreditsAmount));

            if (onBootstrapped != null)
            {
                onBootstrapped();
            }
        }
    }
}
