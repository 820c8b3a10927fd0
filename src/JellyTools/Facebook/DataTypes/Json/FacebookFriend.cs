namespace JellyTools.Facebook.DataTypes.Json
{
    /// <summary>
    /// A Facebook friend as the Graph API lists them: scoped id, name and picture address.
    /// </summary>
    public class FacebookFriend
    {
        public string id;
        public string name;
        public string first_name;
        public string last_name;
        public string picture_url;
    }
}
