using System;
using Newtonsoft.Json;
using UnityEngine;

namespace Assets.Scripts.Web_Service.ServerObjects.Requests
{
	public class SetAttributionDataRequest : BasePlayerRequest
	{
		/// <summary>
		/// JsonProperty fixes the key as AppsFlyerID with upper-case ID, so renaming the field
		/// leaves the serialised key unchanged.
		/// </summary>
		[JsonProperty("AppsFlyerID")]
        public string AppsFlyerId;

        public string RawAttributionData;

        public int GameVersion;

		/// <summary>
		/// Uses the login platform numbering, so Unknown is 100 and an unset value reads as
		/// IPhonePlayer.
		/// </summary>
		public LoginRequest.PlatformType Platform;

        /// <param name="appsFlyerId">
        /// AppsFlyer Unique ID.
        /// It is important to send it to the server, because the server keeps a table of attributions and the AppsFlyer ids.
        /// </param>
        /// <param name="rawAttributionData">
        /// Raw Attribution Data.
        /// </param>
        /// <param name="gameVersion">
        /// Game Version.
        /// </param>
        /// <param name="platform">
        /// The platform of where the data is coming from.
        /// </param>
        /// <param name="secretKey">
        /// Player secret key.
        /// </param>
        /// <param name="sessionToken">
        /// Player session token.
        /// </param>
        /// <param name="businessToken">
        /// Player business token.
        /// </param>
        public SetAttributionDataRequest(string secretKey, string sessionToken, string businessToken, string appsFlyerId, string rawAttributionData, int gameVersion, LoginRequest.PlatformType platform)
            : base(secretKey, sessionToken, businessToken)
        {
            this.RawAttributionData = rawAttributionData;
            this.GameVersion = gameVersion;
            this.Platform = platform;
			this.AppsFlyerId = appsFlyerId;
        }
    }
}
