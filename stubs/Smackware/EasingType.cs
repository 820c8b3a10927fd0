// Stand-in for the Smackware TWeener package's Smackware.TWeener.EasingType: how a tween runs from start to end.
// Only None (a straight, linear run) is used by the game.
namespace Smackware.TWeener
{
    public enum EasingType
    {
        None
    }
}
