/*
 * Flattens the avatar data a popup sequence needs, taken from either a direct avatar purchase
 * response or a video bonus claim. Both constructors are private, so instances come only from the
 * two static factories. Each path copies the same avatar fields but sets ChestID and ChestType
 * differently.
 */
using Assets.Scripts.Web_Service.ServerObjects.Responses;

namespace PirateKings.Framework.DataTypes
{
    public class PirateAvatarReceiveSequenceData
    {

        /// <summary>
        /// Direct purchase: every field comes from the purchase response itself, and the chest type
        /// is Avatar.
        /// </summary>
        private PirateAvatarReceiveSequenceData(global::Assets.Scripts.Web_Service.ServerObjects.Responses.BuyPirateAvatarResponse response)
        {
            IsNew = response.IsNew;
            Level = response.Level;            
            PirateAvatar = response.PirateAvatar;
            DuplicateAvatarId = response.DuplicateAvatarId;
            Version = response.Version;
            ChestID = response.ChestID;
            HasAllPirates = response.HasAllPirates;
            TotalPirateCredits = response.TotalPirateCredits;
            PirateCreditsAmount = response.PirateCreditsAmount;
            CreditAdded = response.CreditAdded;
            Origin = response.Origin;
            ChestType = Chests.ChestType.Avatar;
        }

        /// <summary>
        /// Video bonus: the avatar fields come from the purchase response nested in Prize. A null
        /// Prize or a null nested response would throw a NullReferenceException here.
        /// </summary>
        private PirateAvatarReceiveSequenceData(VideoBonusClaimResponse response)
        {
            BuyPirateAvatarResponse buyPirateAvatarResponse = response.Prize.BuyChestResponse;
            
            IsNew = buyPirateAvatarResponse.IsNew;
            Level = buyPirateAvatarResponse.Level;            
            PirateAvatar = buyPirateAvatarResponse.PirateAvatar;
            DuplicateAvatarId = buyPirateAvatarResponse.DuplicateAvatarId;
            Version = buyPirateAvatarResponse.Version;
            // On this path ChestID holds the claim's TotalVideosWatched, not an id from the nested
            // response.
            ChestID = response.TotalVideosWatched;
            HasAllPirates = buyPirateAvatarResponse.HasAllPirates;
            TotalPirateCredits = buyPirateAvatarResponse.TotalPirateCredits;
            PirateCreditsAmount = buyPirateAvatarResponse.PirateCreditsAmount;
            CreditAdded = buyPirateAvatarResponse.CreditAdded;
            Origin = buyPirateAvatarResponse.Origin;
            // Video bonus results are typed as Wooden chests, while direct purchases are typed as
            // Avatar chests.
            ChestType = Chests.ChestType.Wooden;
        }
        
        public bool IsNew { get; private set; }
        public string Level { get; private set; }
        public string PirateAvatar { get; private set; }
        public string DuplicateAvatarId { get; private set; }
        public int Version { get; private set; }
        public int ChestID { get; private set; }
        public bool HasAllPirates { get; private set; }
        public long TotalPirateCredits { get; private set; }
        public long PirateCreditsAmount { get; private set; }
        public long CreditAdded { get; private set; }
        public PirateAvatarChestOrigin Origin { get; private set; }
        public Chests.ChestType ChestType { get; private set; }

        /// <summary>
        /// Factory for the direct purchase path.
        /// </summary>
        public static PirateAvatarReceiveSequenceData FromAvatarBoughtResponse(
            global::Assets.Scripts.Web_Service.ServerObjects.Responses.BuyPirateAvatarResponse response)
        {
            return new PirateAvatarReceiveSequenceData(response);
        }

        /// <summary>
        /// Factory for the video bonus path.
        /// </summary>
        public static PirateAvatarReceiveSequenceData FromVideoBonusClaimResponse (VideoBonusClaimResponse signal)
        {            
            return new PirateAvatarReceiveSequenceData(signal);
        }

    }
}
