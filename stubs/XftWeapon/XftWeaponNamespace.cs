// Placeholder for the XftWeapon namespace (the Xft weapon-trail effect package): src names it only in `using` lines
// (four mini-game commands) and uses none of its types, so this empty type only lets those usings compile.
namespace XftWeapon
{
    public static class XftWeaponNamespace
    {
    }
}
