/*
 * Two view sides: Left is zero and so is the default, and Right is one.
 */
namespace PirateKings.Assets.Framework.Views.Abstract
{
    public enum WoodBarDoableViewType
    {
        Left,
        Right
    }
}
