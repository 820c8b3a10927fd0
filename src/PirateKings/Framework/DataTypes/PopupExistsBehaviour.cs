/*
 * Two choices for when a popup already exists; DontShowNew is the zero default.
 */
namespace PirateKings.Framework.DataTypes
{
    public enum PopupExistsBehaviour
    {
        DontShowNew,
        ClosePrevousShowNew
    }
}
