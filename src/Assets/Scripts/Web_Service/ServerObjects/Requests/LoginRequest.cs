/*
 * Login payload that holds device, Facebook, game and platform identifiers. Unlike the other
 * requests here, it does not derive from BasePlayerRequest, so it has no secret key or session
 * token. The full constructor fills every field and reads OS from Unity's SystemInfo. ToString
 * renders a multi-line dump of the values.
 */
using System.Text;
using JellyTools.Extensions;
using UnityEngine;

namespace Assets.Scripts.Web_Service.ServerObjects.Requests
{
    public class LoginRequest
    {
        /// <summary>
        /// The values are set explicitly on a byte backing, so Unknown at 100 sits apart from the 0
        /// to 2 values in use and within the 0 to 255 limit.
        /// </summary>
        public enum PlatformType : byte
        {
            // IPhonePlayer, Android and Facebook constants copied from
            // ServerValues.Browser, ServerValues.IOS, ServerValues.Android
            // Constants are copied here to allow native devs interfacing
            // with us using same constants without any conversion.
            // Unknown set with a big number to avoid conflicts in future

            Unknown = 100,
            IPhonePlayer = 0,
            Android = 1,
            Facebook = 2,
        }

        public string DeviceToken;
        public string Email;
        public string FBID;
        public string FBName;
        public string[] FriendFBIDs;
        public string GCID;
        public int GameVersion;
        public PlatformType Platform;
        public string UDID;
        public string BusinessToken;
        public string AccessToken;
        public string Language;
        public string OS;

        /// <summary>
        /// Leaves the strings and the array null and GameVersion at zero; Platform then defaults to
        /// 0, which is IPhonePlayer, not Unknown.
        /// </summary>
        public LoginRequest() { }

        public LoginRequest(string udid, string gcid, string fbid, string deviceToken, string fbName,
            int gameVersion, PlatformType platform, string[] friendFbiDs, string email, string language, string businessToken, string accessToken)
        {
            this.UDID = udid;
            this.GCID = gcid;
            this.FBID = fbid;
            this.DeviceToken = deviceToken;
            this.FBName = fbName;
            this.GameVersion = gameVersion;
            this.Platform = platform;
            this.FriendFBIDs = friendFbiDs;
            this.Email = email;
            this.BusinessToken = businessToken;
            this.AccessToken = accessToken;
            this.Language = language;
            // OS is not a parameter; it is read from the running device at the moment the request
            // is built.
            this.OS = SystemInfo.operatingSystem;
        }

        /// <summary>
        /// Writes one "Name: value" line per field in a fixed order and skips Language and OS. With
        /// FriendFBIDs {"a","b"} it ends with "[FriendFBIDs]", "a" and "b" on separate lines; with
        /// a null or empty array that block is left out.
        /// </summary>
        public override string ToString()
        {
            StringBuilder result = new StringBuilder();

            result.AppendLine("[LoginRequest]");
            result.AppendLine("UDID: " + UDID);
            result.AppendLine("GCID: " + GCID);
            result.AppendLine("FBID: " + FBID);
            result.AppendLine("DeviceToken: " + DeviceToken);
            result.AppendLine("FBName: " + FBName);
            result.AppendLine("GameVersion: " + GameVersion);
            result.AppendLine("Platform: " + Platform);
            result.AppendLine("Email: " + Email);
            result.AppendLine("BusinessToken: " + BusinessToken);
            result.AppendLine("AccessToken: " + AccessToken);
            
            // See if we can find and print the array's contents to aid debug
            if (FriendFBIDs.IsNullOrEmpty() == false)
            {
                result.AppendLine("[FriendFBIDs]");

                foreach (var friendFBID in FriendFBIDs)
                {
                    result.AppendLine(friendFBID);
                }
            }

            return result.ToString();
        }
    }
}
