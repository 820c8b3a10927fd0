using System;
using PirateKings.Game.MyPirateAvatar.DataTypes;
using UnityEngine;

namespace PirateKings.Game.MyPirateAvatar.Inventory
{
    /// <summary>
    /// A pirate avatar of the inventory: its id and its icons (flag and round icon), loaded on first request from
    /// the avatars' resources folder and kept.
    /// </summary>
    public class PirateAvatar
    {
        private const string FLAG_SUFFIX = "_flag";
        private const string ICON_SUFFIX = "_icon";

        private readonly string _resourcesFolder;
        private PirateAvatarIconsVisualData _icons;

        public PirateAvatar(string id, string resourcesFolder)
        {
            Id = id;
            _resourcesFolder = resourcesFolder ?? string.Empty;
        }

        public string Id { get; private set; }

        public void GetIconsVisualDataAsync(Action<PirateAvatarsInventoryCallResultType, PirateAvatarIconsVisualData> callback)
        {
            if (_icons == null)
            {
                var flag = Resources.Load<Texture2D>(_resourcesFolder + Id + FLAG_SUFFIX);
                var icon = Resources.Load<Sprite>(_resourcesFolder + Id + ICON_SUFFIX);
                _icons = new PirateAvatarIconsVisualData(flag, icon);
            }

            if (callback == null)
            {
                return;
            }

            callback(_icons.PirateFlagTexture != null || _icons.PirateIconSprite != null ? PirateAvatarsInventoryCallResultType.Success : PirateAvatarsInventoryCallResultType.NotFound, _icons);
        }
    }
}
