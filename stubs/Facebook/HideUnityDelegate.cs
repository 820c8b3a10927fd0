// Stand-in for the Facebook SDK's Facebook.Unity.HideUnityDelegate: told when the SDK's UI hides or shows the game.
namespace Facebook.Unity
{
    public delegate void HideUnityDelegate(bool isUnityShown);
}
