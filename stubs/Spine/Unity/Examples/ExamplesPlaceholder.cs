// Stand-in for the Spine runtime (namespaces Spine, Spine.Unity, Spine.Unity.Examples). src imports Spine
// (GameplayContext, MiniGameLauncherContext, MiniGamePickUntilFailContext) and Spine.Unity.Examples (GameplayContext)
// but uses none of their types; this empty type only gives those namespaces a body, so the imports resolve.
namespace Spine.Unity.Examples
{
    public static class ExamplesPlaceholder
    {
    }
}
