using UnityEngine;

namespace PirateKings.Game.MyPirateAvatar.DataTypes
{
    /// <summary>
    /// The small pictures of a pirate avatar shown beside a player: its flag (island flags, leaderboard) and its
    /// round icon (profile pictures of players with no Facebook picture).
    /// </summary>
    public class PirateAvatarIconsVisualData
    {
        public PirateAvatarIconsVisualData(Texture2D pirateFlagTexture, Sprite pirateIconSprite)
        {
            PirateFlagTexture = pirateFlagTexture;
            PirateIconSprite = pirateIconSprite;
        }

        public Texture2D PirateFlagTexture { get; private set; }

        public Sprite PirateIconSprite { get; private set; }
    }
}
