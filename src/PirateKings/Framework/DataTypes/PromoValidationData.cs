/*
 * Checks a server promotional popup record against a set of rules and records one flag per failed
 * rule, so callers can decide whether to show the popup and log why not. FromPromoData builds
 * either an empty result or a full evaluation. IsValid is true only when the result is not empty
 * and no flag is set. Flags that consult the Facebook and incentive services are taken once at
 * construction, so later changes in those services are not reflected.
 */
namespace PirateKings.Framework.DataTypes
{
	using global::Assets.Scripts.Web_Service.ServerObjects;

	using JellyTools;

	public class PromoValidationData
	{
		/// <summary>
		/// In an empty result every rule flag is false, so IsValid rests on PromoDataEmpty alone
		/// and GetErrorValidationString prints every flag as False.
		/// </summary>
		private PromoValidationData(bool isEmpty)
		{
			this.PremiumItemId = string.Empty;

			this.PromoDataEmpty = isEmpty;
			this.IsInTutorial = false;
			this.MissingContentImage = false;
			this.MissingButtonImage = false;
			this.TypeIsNone = false;
			this.AppStoreOnWeb = false;
			this.NoExtraData = false;
		}

		private PromoValidationData(PromotionalPopupData promoData, bool isInTutorial)
		{
			// ExtraData doubles as the premium item id, lowercased, with null turned into an empty
			// string.
			this.PremiumItemId = promoData.ExtraData ?? string.Empty;
			this.PremiumItemId = this.PremiumItemId.ToLower();
			var promoType = promoData.PromotionalPopupType;

			// Always false when built through FromPromoData, which turns a missing content URL
			// into an empty result.
			bool isMissingContentImage = string.IsNullOrEmpty(promoData.ContentImageURL);

			// In-app purchase and button-less popups need no button image; for any other type, an
			// empty button URL fails this check.
			bool isMissingButtonImage =
				promoType != PromotionalPopupType.InAppPurchase &&
				promoType != PromotionalPopupType.NoButton &&
				string.IsNullOrEmpty(promoData.ActionButtonImageURL);

			// A dynamic purchase button is consistent only with the InAppPurchase type.
			bool isInconsistentDynamicButton = promoData.UseDynamicIAPButton && promoData.PromotionalPopupType != PromotionalPopupType.InAppPurchase;

			var isTypeNone = promoType == PromotionalPopupType.None;

			// Never set to true by this constructor, so this flag never fails validation here.
			var isAppStoreOnWeb = false;

			// Redirect and InAppPurchase popups need ExtraData, so an in-app popup with null
			// ExtraData sets this flag.
			var isNoExtraData = (promoType == PromotionalPopupType.Redirect || promoType == PromotionalPopupType.InAppPurchase) && string.IsNullOrEmpty(promoData.ExtraData);

			// Fails a friends-permission popup when the permission is already granted.
			var isInconsistentFriendsPermission = promoType == PromotionalPopupType.FacebookFriendsPermission && JellyServiceLocator.PirateKingsFacebook.IsFriendsPermissionGranted;

			// Rewarded-video popups fail when no video is available or when the main-screen cap is
			// reached, and each case has its own flag.
			var isReachedMaxRVFill = promoType == PromotionalPopupType.RewardedVideo && !JellyServiceLocator.IncentiveManager.IsVideosAvailable;

			var isReachedMaxVideoCap = promoType == PromotionalPopupType.RewardedVideo && JellyServiceLocator.IncentiveManager.ReachedMainscreenRVMaxCap;

			// A special bundle sale needs a bundle offer object.
			var noPromoBundleData = promoType == PromotionalPopupType.SpecialBundleSale && promoData.PromoPopupBundleOffer == null;

			this.PromoDataEmpty = false;
			this.IsInTutorial = isInTutorial;
			this.MissingContentImage = isMissingContentImage;
			this.MissingButtonImage = isMissingButtonImage;
			this.InconsistentDynamicButton = isInconsistentDynamicButton;
			this.TypeIsNone = isTypeNone;
			this.AppStoreOnWeb = isAppStoreOnWeb;
			this.NoExtraData = isNoExtraData;
			this.InconsistentFriendsPermission = isInconsistentFriendsPermission;
			this.IsReachedMaxRVFill = isReachedMaxRVFill;
			this.IsReachedMaxVideoCap = isReachedMaxVideoCap;
			this.NoPromoBundleData = noPromoBundleData;
		}

		public string PremiumItemId
		{
			get; private set;
		}

		public bool PromoDataEmpty
		{
			get; private set;
		}

		public bool IsInTutorial
		{
			get; private set;
		}

		public bool MissingContentImage
		{
			get; private set;
		}

		public bool MissingButtonImage
		{
			get; private set;
		}

		public bool TypeIsNone
		{
			get; private set;
		}

		public bool AppStoreOnWeb
		{
			get; private set;
		}

		public bool NoExtraData
		{
			get; private set;
		}

		public bool InconsistentDynamicButton
		{
			get; private set;
		}

		public bool IsValid
		{
			get
			{
				return this.GetIsValid();
			}
		}

		public bool InconsistentFriendsPermission
		{
			get; private set;
		}

		public bool IsReachedMaxRVFill
		{
			get; private set;
		}

		public bool IsReachedMaxVideoCap
		{
			get; private set;
		}

		public bool NoPromoBundleData
		{
			get;
			private set;
		}

		public static PromoValidationData FromPromoData(PromotionalPopupData data, bool isInTutorial)
		{
			// A null record or an empty content URL yields the empty result.
			if (data == null || string.IsNullOrEmpty(data.ContentImageURL))
			{
				return new PromoValidationData(true);
			}

			return new PromoValidationData(data, isInTutorial);
		}

		public static PromoValidationData GetEmpty()
		{
			return new PromoValidationData(true);
		}

		private bool GetIsValid()
		{
			// Example: a Redirect popup with content and button URLs and non-empty ExtraData,
			// shown outside the tutorial, sets no flag and is valid; dropping its button URL sets
			// MissingButtonImage and makes it invalid.
			if (this.PromoDataEmpty)
			{
				return false;
			}
		
			var isInvalid = 
				this.IsInTutorial ||
				this.MissingContentImage ||
				this.MissingButtonImage ||
				this.AppStoreOnWeb ||
				this.TypeIsNone ||
				this.NoExtraData ||
				this.InconsistentDynamicButton ||
				this.InconsistentFriendsPermission ||
				this.IsReachedMaxRVFill ||
				this.IsReachedMaxVideoCap ||
				this.NoPromoBundleData;

			return !isInvalid;
		}
		
		public string GetErrorValidationString()
		{
			// Lists every rule flag but not PromoDataEmpty or PremiumItemId.
			return string.Format(
				"InTutorial: {0}, MissingContentImage: {1}, MissingButtonImage: {2}, AppStoreOnWeb: {3}, TypeIsNone: {4}, NoExtraData: {5}, InconsistentDynamicButton: {6}, InconsistentFriendsPermission: {7}, IsReachedMaxRVFill: {8}, IsReachedMaxVideoCap: {9}" 
				+ "NoPromoBundleData: {10}",
				this.IsInTutorial, this.MissingContentImage, this.MissingButtonImage, this.AppStoreOnWeb, this.TypeIsNone, this.NoExtraData, this.InconsistentDynamicButton, this.InconsistentFriendsPermission, this.IsReachedMaxRVFill, this.IsReachedMaxVideoCap, this.NoPromoBundleData);
		}
	}
}
