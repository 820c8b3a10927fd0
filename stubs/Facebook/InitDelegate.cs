// Stand-in for the Facebook SDK's Facebook.Unity.InitDelegate: called when FB.Init has finished.
namespace Facebook.Unity
{
    public delegate void InitDelegate();
}
