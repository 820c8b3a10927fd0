using System;
using JellyTools;
using PirateKings.Game.MyPirateAvatar.Inventory;
using UnityEngine;

namespace PirateKings.Utils
{
    /// <summary>
    /// The picture shown for another player: their Facebook profile picture when they play with Facebook, else the
    /// icon of their pirate avatar (the default avatar's when theirs is unknown).
    /// </summary>
    public static class ProfileImageHelper
    {
        /// <summary>
        /// Loads the Facebook profile picture of a player; the callback gets the sprite (null when it could not be
        /// loaded, then the default Facebook picture is used) and the Facebook id it belongs to.
        /// </summary>
        public static void GetFacebookProfileImage(string facebookId, Action<Sprite, string> callback)
        {
            var facebook = JellyServiceLocator.PirateKingsFacebook;
            facebook.LoadProfilePictureForScopedId(facebookId, data =>
            {
                Texture2D texture = data.IsSuccess ? data.Texture : facebook.DefaultFacebookProfile;
                if (callback != null)
                {
                    callback(ToSprite(texture), facebookId);
                }
            });
        }

        /// <summary>
        /// Gets the icon of a pirate avatar.
        /// </summary>
        public static void GetPlayerAvatar(string pirateAvatarId, Action<Sprite> callback)
        {
            IPirateAvatarsInventory inventory = JellyServiceLocator.PirateAvatarsInventory;
            if (!inventory.IsAvatarExists(pirateAvatarId))
            {
                pirateAvatarId = inventory.DefaultPirateAvatarId;
            }

            inventory[pirateAvatarId].GetIconsVisualDataAsync((callResult, icons) =>
            {
                if (callback != null)
                {
                    callback(icons == null ? null : icons.PirateIconSprite);
                }
            });
        }

        private static Sprite ToSprite(Texture2D texture)
        {
            if (texture == null)
            {
                return null;
            }
            return Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        }
    }
}
