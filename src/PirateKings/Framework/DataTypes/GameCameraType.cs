/*
 * Four camera kinds; World is the zero default and Fx is three.
 */
namespace PirateKings.Framework.DataTypes
{
    public enum GameCameraType
    {
        World,
        Gui,
        TkGui,
        Fx
    }
}
