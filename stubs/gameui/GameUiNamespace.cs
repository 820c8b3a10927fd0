// Placeholder for the gameui namespace: src names it only in `using` lines (GameplayContext, MiniGameLauncherContext,
// MiniGamePickUntilFailContext) and uses none of its types, so this empty type only lets those usings compile.
namespace gameui
{
    public static class GameUiNamespace
    {
    }
}
