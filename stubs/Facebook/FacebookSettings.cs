// Stand-in for the Facebook SDK's Facebook.Unity.FacebookSettings (the settings asset): the app id the game hands to
// FB.Init. The stand-in has no asset; the host may set the id.
namespace Facebook.Unity
{
    public static class FacebookSettings
    {
        public static string AppId { get; set; } = "0";
    }
}
