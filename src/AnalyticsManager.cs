/*
 * Turns gameplay, store, social and session actions into analytics events and profile updates,
 * then hands them to the IAnalyticsSender instances registered by Init through static delegates.
 * Init must run after login. It subscribes OnPreEvent to OnEvent ahead of the senders, rebuilds
 * SuperProperties from the login response, and pushes set, set-once and union profile requests
 * through OnDataSyncRequest. Because OnPreEvent runs before the sender handlers, it refreshes
 * balances, sale timers, power-ups and tournament values in SuperProperties before the senders see
 * an event. Many Log methods work in pairs through private static fields: the opening call records
 * a time, flag or counter, and the closing call reports it and usually clears it. Event and
 * parameter names are the enum member names turned into strings.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Web_Service;
using Assets.Scripts.Web_Service.ServerObjects;
using Assets.Scripts.Web_Service.ServerObjects.Responses;
using JellyTools;
using JellyTools.Configuration.BuiltIn;
using JellyTools.Configuration.Data;
using JellyTools.Extensions;
using PirateKings.Assets.Scripts.Framework.DataTypes.Powerups;
using PirateKings.Assets.Scripts.Framework.DataTypes.Powerups.ConcretePowerups;
using PirateKings.Assets.Scripts.Managers.Analytics;
using PirateKings.Facebook;
using PirateKings.Framework.DataTypes;
using PirateKings.Framework.DataTypes.Challenges;
using PirateKings.Framework.DataTypes.PirateQuests;
using PirateKings.Framework.DataTypes.Tournaments;
using PirateKings.Framework.Services;
using PirateKings.Framework.Services.Billing;
using PirateKings.InAppPurchase;
using PirateKings.Managers.Analytics;
using PirateKings.Managers.Gifting;
using PirateKings.Managers.IncentiveManager;
using PirateKings.Web_Service.ServerObjects.Responses;
using RSG;
using UnityEngine;
using Web_Service.ServerObjects.DataObjects;
using Controller = JellyTools.JellyServiceLocator;

/// <summary>
/// All state is held in static fields and lasts as long as the app domain. Per-session counters are
/// zeroed by LogSession and LogEndSession, per-screen state by the matching open and close Log
/// methods, and SuperProperties is replaced on each Init.
/// </summary>
public static class AnalyticsManager
{
	/// <summary>
	/// Ids for events sent with no parameter dictionary through LogSimpleEvent. The member name
	/// becomes the event id string, so renaming a member renames the event the senders receive.
	/// </summary>
	public enum SimpleEventType
	{
		Tutorial_Started,
		Tutorial_First_Time_On_Island,
		Tutorial_First_Time_In_Shop,
		Tutorial_First_Time_Return_To_Wheel,
		Tutorial_View_Island,
		Out_Of_Spins,
		Daily_Bonus_Open_PayTable,
		Daily_Bonus_Buy_Coins_Clicked,
		Attack_Open_Revenge_List,
		Attack_Open_Friends_List,
		Store_View_Cash_Page,
		Store_View_Spins_Page,
		Rating_User_Canceled,
		LeaderBoard_Open,
		Code_Invite_Open,
		Quest_Menu_Claim,
		Quest_Menu_Open,
		Challenge_Claim
	}

	/// <summary>
	/// Ids for events sent with a parameter dictionary. As with SimpleEventType, the member name is
	/// the event id. General_Total_Spins is also used as a prefix: LogSpin appends an underscore
	/// and the spin number to it.
	/// </summary>
	public enum ComplexEventType
	{
		LeaderBoard_Close,
		General_Total_Spins,
		Shop_Item_Bought,
		Shop_Item_Fixed,
		Tutorial_Enter_Name,
		Tutorial_Shop_Item_Bought,
		Tutorial_Shop_Item_Fixed,
		Out_Of_Spins_Popup_Buy_Item,
		FB_Connect_Button_Clicked,
		FB_Connect_User_Gave_Permissions,
		FB_Connect_Premissions_Canceled,
		FB_Connect_Connection_Error,
		InApp_Purchase_Popup_Opened,
		InApp_Purchase_Canceled,
		InApp_Purchase_Fail,
		InApp_Purchase_Approved,
		Daily_Bonus_Enter_Scene,
		Daily_Bonus_Exit_Scene,
		Daily_Bonus_Start_Spin,
		Daily_Bonus_Locked_Chest_Clicked,
		Attack_End,
		Attack_View_Island,
		Steal_End,
		Steal_Start,
		LeaderBoard_View_Island,
		Invite_Close,
		Invite_Show_FB_Popup,
		Invite_FB_Invites_Sent,
		Invite_FB_Invites_Canceled,
		Other_On_Error,
		Store_Close,
		Wheel_Spin,
		Popup_Opened,
		Popup_Closed,
		Attack_Start,
		Profile_Avatar_Flag_Change,
		Store_Open,
		General_End_Session,
		General_New_Session,
		General_Move_To_New_Island,
		Tutorial_Ended,
		Rating_User_Rated,
		Promo_Popup_Opened,
		Promo_Popup_Closed,
		Claim_Cash,
		Pirate_Bought,
		Incentive_End,
		AutoSpin_Start,
		AutoSpin_End,
		Set_AppLanguage,
		Receive_Chest,
		Avatar_Change,
		Promo_Popup_Failed,
		FB_Status_Changed,
		Incentive_Closed,
		Shop_Open,
		News_Open,
		Settings_Open,
		Share,
		Out_Of_Spins_Flow_Start,
		Enter_Game_Center,
		Gift_Screen_Open,
		Gift_Send_Screen_Open,
		Gifts_Sent,
		Gift_Claimed,
		Gift_Screen_Close,
		Shield_Send_Screen_Closed,
		Shield_Screen_Closed,
		Maties_Send_Screen_Open,
		ShareMyCode_Clicked,
		FriendByCode_Sent,
		MyMaties_Screen_Open,
		Maties_Approved,
		Maties_Declined,
		Maties_Remove,
		MyMaties_Screen_Close,
		Maties_Requests,
		SW_Start,
		SW_End,
		Quest_Claim,
		Quest_Skip,
		Quest_Finish,
		Quest_In_Session,
		OfferWall_Start,
		TournamentLB,
		Player_Attribution,
		Spin_End,
		Multiplier_Changed,
		PointsEarned,
		MiniGame_Start,
		MiniGame_End,
		Character_Enter
	}

	/// <summary>
	/// Parameter keys for event dictionaries and for several SuperProperties entries. GetParamName
	/// returns the member name unchanged, casing included, so members such as remainingVideoBonuses
	/// or sendableID go out with exactly that spelling.
	/// </summary>
	public enum AnalyticsParams
	{
		UserPlaceInGlobalLeaderboard,
		UserPlaceInFriendsLeaderboard,
		UserPlaceInLeaderboard,
		SeenAllLists,
		InAppTrigger,
		InAppTriggerData,
		VideoOfferRequested,
		VideoOfferAvailable,
		VideoOfferComplete,
		VideoOfferOpportunity,
		VideoOfferOpportunityInSession,
		CoinsBalance,
		DailyBonusSlotMachinePrize,
		DailyBonusChestPrize,
		EventNumber,
		IslandLevel,
		AttackIslandLevel,
		StealIslandLevel,
		IslandItemType,
		AttackItemType,
		IslandItemLevel,
		AttackItemLevel,
		IslandItemId,
		AttackItemId,
		AttackDuration,
		AttackedUserStars,
		AttackOpenFriendsList,
		AttackOpenRevengeList,
		AttackViewIsland,
		StoreItemId,
		InAppItemId,
		FbButtonId,
		Trigger,
		DailyHasFreeSpin,
		DailyCanOpenChest,
		DailyUsedFreeSpin,
		DailyOpenedChest,
		DailyIsFreeCoin,
		DailySpinButtonId,
		DailyLockedChestNumberOfDaysLeft,
		AttackedUserType,
		AttackResult,
		WasAfterDisconnection,
		UserStars,
		StealIslandId,
		StealFromCashKing,
		LeaderboardUserType,
		PlaceInLeaderboard,
		InviteButtonId,
		InviteSent,
		NumberOfInvites,
		ErrorId,
		TotalInAppItemsBought,
		SpinResult,
		SpinId,
		PopupType,
		PopupTrigger,
		Condition,
		StackTrace,
		ErrorType,
		PopupActionTaken,
		InAppItemType,
		InAppData,
		FlagId,
		StoreOpenTrigger,
		StoreEligible,
		SessionLength,
		TotalSpinsInSession,
		AmountStolen,
		StolenFromFriend,
		StealDuration,
		SpinsAmount,
		TotalCashEarned,
		CashEarnedFromSlotMachine,
		CompleteIslandLevel,
		CashLeft,
		RatingValue,
		InvitedAll,
		PlayerHasName,
		InAppItemPrice,
		InAppItemOldPrice,
		InAppItemAmount,
		InAppDiscountPrecent,
		InAppFreeAmount,
		DefaultNameSkipped,
		PromoPopupId,
		PromoActionType,
		PromoTrigger,
		PromoActionTaken,
		PromoTimeInPop,
		SpinAmountStart,
		SrcScene,
		IsItemFix,
		IslandItemPrice,
		IslandAllItemsLevel,
		DefaultNameChanged,
		ShieldAmountStart,
		CashRateStart,
		PirateAmountStart,
		TotalClaimsInSession,
		TotalCashClaimed,
		ClaimAmount,
		CashBucketCapacity,
		IsBucketFullAtClaim,
		PirateIslandLevel,
		PirateLevel,
		PiratePrice,
		PirateCashRate,
		ExtraData,
		PublicID,
		TargetID,
		PromotionalExtraData,
		PredictedAmountStolen,
		StoreTriggerData,
		InAppItemSrc,
		PushNotificationId,
		AutoSpinID,
		TotalAutoSpinUsed,
		AutoSpinStopbyUser,
		ContinuousPress,
		AppLanguage,
		ConnectedToGC,
		PrizeType,
		ChestType,
		ChestTrigger,
		IsAvatarDuplicate,
		AvatarName,
		PreviousAvatarName,
		ChestID,
		PrizeAmount,
		ChestPrice,
		PopupTriggerData,
		PromoFailType,
		AdvertiserID,
		DailyOpenedPayTable,
		AvatarCreditsGained,
		DidFacebookConnection,
		GrantFriendPermissions,
		DisconnectFromFacebook,
		RemoveFriendPermissions,
		AvatarCreditsClaimed,
		IncentiveTrigger,
		Browser,
		FB_FriendPermissions,
		IncentiveProvider,
		RemoteUserID,
		IncentiveComplete,
		FB_MinAge,
		FB_MaxAge,
		UserCashRate,
		IsMine,
		NewsViewed,
		PreLoginMenuDuration,
		PreLoginLoadingDuration,
		VideosWatched,
		VideoAvailable,
		MainVideoCap,
		MainMenuCap,
		OutOfSpinsCap,
		DailyBonusCap,
		StoreType,
		InAppMultiplier,
		InAppPUDuration,
		remainingVideoBonuses,
		GiftOpenTrigger,
		Sendable_IDs,
		Sendable_ID,
		Screen_State,
		GiftableFriends,
		Number_Gifts_Sent,
		Sent_All,
		GiftID,
		Gift_Type_Amount,
		Gift_Amount,
		Sender_Public_ID,
		Total_Claimed_Gifts,
		Total_Sent_Gifts,
		Total_Friend_Sent,
		Gift_Total_spins_claimed,
		Gift_Total_cash_claimed,
		Gift_Total_shields_claimed,
		Gift_Total_coins_claimed,
		sendableID,
		Gift_New,
		Search,
		RecieverPublicID,
		UseRv,
		ShieldActionType,
		LinkID,
		ButtonID,
		MatiesSrc,
		NewRequests,
		PendingRequests,
		ScreenState,
		TotalMaties,
		InAppItemTypeAmount,
		SpecialOfferID,
		SpecialOfferTimer,
		IsOnSale,
		SaleItemID,
		SaleItemTimerLeft,
		SWType,
		SWClicks,
		SWSpins,
		SWResult,
		SWTotalCashEarned,
		IslandSaleCashAmount,
		QuestID,
		QuestRewardType,
		QuestRewardAmount,
		AllQuests,
		AttackType,
		ReDamaged,
		TournamentPointsEarned,
		IsTournament,
		TournamentID,
		IsLBLock,
		TournamentRank,
		TournamentTier,
		TournamentLBID,
		TournamentInformation,
		TournamentPrizeTypeAmount,
		TournamentScore,
		AttributionData,
		Type,
		TotalPromos,
		MultiplierUsed,
		SpinsUsed,
		Result,
		ItemAmount,
		MaxMultiplierAvailable,
		PreviousMultiplier,
		IsMultiplier,
		Points,
		ChallengePrizeTypeAmount,
		Timer,
		MiniGameID,
		Name,
		TotalOptions,
		Success,
		Fails,
		Prize,
		Duration,
		CharacterType,
		MGAPAvailable,
		IsMGAP,
		PrizeNotReceived,
		Clicks,
		IsFBcached,
		UDID
	}

	/// <summary>
	/// Keys for profile sync requests and for SuperProperties entries. Like the other enums here,
	/// each key is the member name as written, so lower-case members such as name and created
	/// produce lower-case keys.
	/// </summary>
	public enum PlayerData
	{
		name,
		PublicID,
		LatestProfile,
		TotalSessions,
		TotalInvitesSent,
		TotalSpins,
		ApplicationPlatform,
		iPhoneGeneration,
		SystemLanguage,
		OperatingSystem,
		LatestVersion,
		Profile,
		Version,
		PlayedVersions,
		Transactions,
		created,
		ConnectedToFb,
		TotalStars,
		TotalDailySpins,
		TotalChestsOpened,
		TestID,
		LatestTest,
		IslandID,
		UserIslandLevel,
		PreloadConnectedToFb,
		IsOrganic,
		AdsNetwork,
		AdsReference,
		AdsDeepLink,
		AdsSubPublisher,
		CreationDate,
		IsViral,
		CKID,
		FB_Gender,
		FB_Birthday,
		FB_Location,
		FB_ThirdPartyId,
		FB_MinAge,
		FB_MaxAge,
		NotificationsAttackStealDisabled,
		NotificationsGeneralDisabled,
		CashBalance,
		SessionNumber,
		StarBalance,
		ShieldBalance,
		PirateBalance,
		SpinsAmount,
		SpinsBalance,
		BucketBalance,
		SaleLive,
		SaleCashPackage,
		SaleSpinPackage,
		SaleButtonLive,
		SaleButtonWithTimer,
		SaleTimerLeft,
		AndroidDevice,
		UserCashRate,
		RemainingIslands,
		Ads_AppsFlyerId,
		AutoSpinDisabled,
		AppLanguage,
		AvatarBalance,
		AvatarName,
		AvatarCollected,
		Latest_IDFA,
		Latest_AdvID,
		AdvertisingID_List,
		IDFA_List,
		Version_Code,
		PirateCredits,
		ItemBalance,
		FB_FriendPermissions,
		UserProfile,
		CashWheelPU,
		SpinBarPU,
		FasterSpinRegPU,
		MinersPU,
		JellyId,
		Gifts_Num_new,
		Total_Gifts_Claimed,
		T_Friends_FB_Playing,
		T_Friends_FB_Inviteable,
		T_Friends_InGame,
		TournamentPointsBalance,
		TournamentTimer,
		TournamentLBID,
		ChallengePointsBalance,
		ChallengeTier
	}

	/// <summary>
	/// Labels for the button or action that caused an event. They are sent as their names through
	/// ToString in FB connect, popup close, daily spin and invite events.
	/// </summary>
	public enum ExtraData
	{
		AttackScreen,
		LeaderBoard,
		Error,
		Login,
		OutOfSpinsPopup,
		AfterFacebookConnect,
		DailySpinButton,
		DailySpinHandle,
		AttackFbConnect,
		LeaderBoardFbConnect,
		PaytableFbConnect,
		SettingsFbConnect,
		ProfileFbConnect,
		MatiesFbConnect,
		FbConnectGeneralButton,
		ProfileInviteBtn,
		NoFriendsInviteBtn,
		PopupCanceled,
		BuyCash,
		BuySpins,
		DisconnectFromFb,
		ConnectToFb,
		ResetPlayer,
		PopupClosed,
		Empty,
		SpinBar,
		Menu,
		GUI,
		PromotionalPopup,
		OpenedOfferwall,
		GotVideoLimit,
		UseAvatar,
		ClaimPirateCredits,
		PermissionsGranted,
		PermissionsDenied,
		OutOfSpinsFbConnect,
		WatchVideo,
		Maties
	}

	public enum MenuButtonTrigger
	{
		Banner,
		MenuButton
	}

	/// <summary>
	/// Numbering starts at 1, so a PrizeType left at its default of 0 matches no member and reaches
	/// analytics through ToString as the string "0". LogReceivedChest adds avatar fields for the
	/// Avatar and SpecialAvatar members.
	/// </summary>
	public enum PrizeType
	{
		Cash = 1,
		Spins,
		Stars,
		Shields,
		Bonus_Coins,
		Avatar,
		SpecialAvatar
	}

	public enum ChestType
	{
		Wooden,
		Golden,
		Avatar,
		Pearl
	}

	/// <summary>
	/// Reasons a chest was received. GetChestTriggerFromOrigin maps avatar chest origins onto
	/// these, and LogReceivedChest sends the chosen member's name.
	/// </summary>
	public enum ChestTrigger
	{
		VideoAd,
		DailyBonusScreen,
		IslandCompleted,
		AvatarChestBought,
		TutorialAvatarChest,
		AvatarChestToken,
		AvatarCreditsClaimed
	}

	/// <summary>
	/// Signature of OnEvent handlers. parameters defaults to null, and the simple-event paths call
	/// it without a dictionary, so handlers receive null for those events.
	/// </summary>
	public delegate void OnEventDelegate(string eventId, bool isTimed, Dictionary<string, object> parameters = null);

	/// <summary>
	/// Signature for ending a timed event. The event is identified only by its name string, the
	/// same one passed with isTimed set to true when the event started.
	/// </summary>
	public delegate void OnStopTimingEventDelegate(string eventId, Dictionary<string, object> parameters = null);

	/// <summary>
	/// Signature of a handler that receives a profile change as an action kind plus key/value
	/// pairs. RegisterAnalyticsSender subscribes each sender's handler to OnPlayerDataChange.
	/// </summary>
	public delegate void OnPlayerDataChangeDelegate(PlayerDataAction action, Dictionary<string, object> parameters);

	/// <summary>
	/// Kinds of profile update a sender can be asked to apply. The requests built in this class
	/// come from the AnalyticsSyncRequestFactory set, set-once, add and union constructors.
	/// </summary>
	public enum PlayerDataAction
	{
		Set,
		Set_Once,
		Add,
		Append,
		Union
	}

	/// <summary>
	/// Signature for reporting a purchase by time and price. LogTransaction forwards to
	/// OnPlayerTransaction through this signature.
	/// </summary>
	public delegate void OnPlayerTransactionDelegate(DateTime time, float price);

	public const string ORGANIC_REFERRAL_VALUE = "Mob :: Brand";

	public const string REFERRAL_ORGANIC_KEY = "af_status";

	public const string REFERRAL_ORGANIC_VALUE = "Organic";

	/// <summary>
	/// Properties meant to travel with every event. Init swaps in a new dictionary on each login,
	/// so any reference taken to the old instance stops seeing updates. Init fills it with Add,
	/// which throws on a duplicate key. OnPreEvent and the setters below use the indexer, which
	/// overwrites an existing value.
	/// </summary>
	public static Dictionary<string, object> SuperProperties = new Dictionary<string, object>();

	/// <summary>
	/// Per-login event counter. It is -1 until Init sets it to 0. OnPreEvent writes the current
	/// value as EventNumber and then increments it, so the first event after Init carries 0, the
	/// next 1, and so on.
	/// </summary>
	private static int _sessionSequence = -1;

	/// <summary>
	/// OnServerChange assigns either this constant or MIXPANEL_DEV_KEY to Mixpanel.Token, depending
	/// on the build configuration's IsProduction flag.
	/// </summary>
	private const string MIXPANEL_PROD_KEY = "YOUR_MIXPANEL_PROD_TOKEN";

	private const string MIXPANEL_DEV_KEY = "YOUR_MIXPANEL_DEV_TOKEN";

	/// <summary>
	/// Multicast delegate that every Log method routes through. Init adds OnPreEvent before any
	/// sender handler, so the SuperProperties refresh runs first. The log helpers check for null
	/// before invoking, so events raised before any subscriber exists are dropped.
	/// </summary>
	public static AnalyticsManager.OnEventDelegate OnEvent;

	public static AnalyticsManager.OnStopTimingEventDelegate OnStopTimedEvent;

	public static AnalyticsManager.OnPlayerDataChangeDelegate OnPlayerDataChange;

	/// <summary>
	/// Receives every profile sync request built here, through SyncAnalyticsData. Init adds each
	/// sender's OnDataSyncRequested handler to it.
	/// </summary>
	public static Action<IAnalyticsSyncRequest> OnDataSyncRequest;

	public static AnalyticsManager.OnPlayerTransactionDelegate OnPlayerTransaction;

	/// <summary>
	/// Guards the one-time delegate wiring in Init. It is set only at the very end of Init, so an
	/// Init that returns early on a null login response leaves it false and the wiring runs on the
	/// next call.
	/// </summary>
	private static bool _isInitialized;

	private static bool _didSetUserTrackingProperties;

	/// <summary>
	/// Total positive cash credited through AddEarnings during the session, slot machine included.
	/// LogSession zeroes it and SendEndSession reports it as TotalCashEarned.
	/// </summary>
	private static long _cashEarned;

	/// <summary>
	/// Slot-machine share of the session's cash. AddEarnings raises it only when fromSlotMachine is
	/// true, LogSession zeroes it, and both SendEndSession and LogDailyBonusExit report it.
	/// </summary>
	private static long _cashEarnedFromSlotinSession;

	/// <summary>
	/// Set by LogAttackOpenedFriends while the player browses targets. LogAttackEnded reports it
	/// and resets it to false.
	/// </summary>
	private static bool _attackOpenFriendsList;

	private static bool _attackOpenRevengeList;

	/// <summary>
	/// Set when LogIncentiveEnd sees a completed video with the Steal trigger. LogStealEnded adds
	/// UseRv when it is true and then clears it, so it covers one steal only.
	/// </summary>
	private static bool _isStealRvHintUsed;

	private static string _trackingData;

	/// <summary>
	/// Count of approved in-app purchases. LogInAppEvent increments it, LogStoreOpen resets it to
	/// 0, and both store close methods report it. LogPowerUpStoreOpen does not reset it, so a
	/// power-up store close reports whatever count has built up since the last regular store open.
	/// </summary>
	private static int _totalInAppItemsBought;

	/// <summary>
	/// Invites sent while the invite popup is open. LogInviteFbAction adds to it, and
	/// LogInvitePopupClosed reports it and resets it to 0.
	/// </summary>
	private static int _totalInvitesSent;

	/// <summary>
	/// Slot-machine reward videos completed during one daily bonus visit. It is reset in
	/// LogDailyBonusEnter, incremented by CheckForDailyBounusVideo and reported in
	/// LogDailyBonusExit.
	/// </summary>
	private static int _videosWatchedInDailyBounsSession = 0;

	private static List<string> _mgapShopItems;

	/// <summary>
	/// Power-up value staged by LogInAppMultiplierAndDuration before a purchase flow. LogInAppEvent
	/// attaches it while it is above 0, and ResetInAppMultiplierAndDuration clears it on an
	/// approved, canceled or failed purchase.
	/// </summary>
	private static float _inAppMultiplier;

	/// <summary>
	/// Duration in seconds of the staged timed power-up, or 0 for one that isn't timed. It follows
	/// the same stage, attach and clear cycle as _inAppMultiplier.
	/// </summary>
	private static int _inAppPUDuration;

	private static Dictionary<string, string> _referralData;

	private static bool _powerUpfeatureflag;

	/// <summary>
	/// Trigger remembered by LogPowerUpStoreOpen so that LogPowerUpStoreClose can report it.
	/// </summary>
	private static PowerUpStoreOpenTrigger _powerUpStoreOpenTrigger;

	/// <summary>
	/// Scene the store was opened from, set by SetStoreSourceState and reported by both store close
	/// methods.
	/// </summary>
	private static string _storeSourceState;

	/// <summary>
	/// Once true, LogDailyLockedChestClicked sends no further events. No method in this class sets
	/// it back to false.
	/// </summary>
	private static bool _lockedChestClicked;

	/// <summary>
	/// Set by LogDailyChestOpened. LogDailyBonusExit reports it and then resets it.
	/// </summary>
	private static bool _openedChest;

	/// <summary>
	/// Set when a free daily spin is used. LogDailyBonusExit reports it and then resets it.
	/// </summary>
	private static bool _usedFreeCoin;

	private static bool _videoAvailable;

	/// <summary>
	/// Button remembered from the last FB_Connect_Button_Clicked event, so that later outcome
	/// events report the same button. Until a click is logged it holds the default enum value 0,
	/// which is AttackScreen.
	/// </summary>
	private static AnalyticsManager.ExtraData _latestFbButtonType;

	/// <summary>
	/// Wall-clock time (DateTime.Now) taken in LogSession. LogEndSession subtracts it from the
	/// current time to get the session length.
	/// </summary>
	private static DateTime _sessionStartDate;

	/// <summary>
	/// Sum of spin costs in the session, not a count of spins. For example, three spins costing 2
	/// each give 6 here and 3 in _spinClicksInSession.
	/// </summary>
	private static int _totalSpinsInSession;

	private static int _spinClicksInSession;

	private static int _totalFriendsToInvite;

	private static int _spinsAtSessionsStart;

	/// <summary>
	/// Time.time when the attack began. LogAttackEnded floors the difference to whole seconds.
	/// </summary>
	private static float _timeStartedAttack;

	private static bool _attackViewIsland;

	private static float _stealStartTime;

	private static int _shieldAmountStart;

	/// <summary>
	/// Not read or written anywhere in the methods shown here.
	/// </summary>
	private static bool _isOrganic;

	private static long _cashRateStart;

	/// <summary>
	/// Running sum of claimed amounts and number of claims. LogCashClaim raises them, LogSession
	/// zeroes them, and SendEndSession reports them.
	/// </summary>
	private static long _totalClaimAmount;

	private static int _totalClaims;

	/// <summary>
	/// Slot-machine cash won during the current daily bonus visit. ResetDailyEarnings zeroes it and
	/// LogDailyBonusExit reports it as DailyBonusSlotMachinePrize.
	/// </summary>
	private static long _cashEarnedFromSlotinScene;

	/// <summary>
	/// Chest winnings for the daily bonus visit. SetChestEarningAmount overwrites it rather than
	/// adding to it, and ResetDailyEarnings zeroes it.
	/// </summary>
	private static long _dailyChestEarnings;

	/// <summary>
	/// Set by SetIslandShopItemSale. LogPopupOpened reads it for an OutOfCash popup triggered from
	/// the island store and adds IsOnSale.
	/// </summary>
	private static bool _isIslandShopItemOnSaleClicked;

	/// <summary>
	/// Callers store the other player's key here before calling LogMatiesApproved,
	/// LogMatiesDeclined or LogMateyRemoved. Each of those methods sends its key and then sets it
	/// to null.
	/// </summary>
	public static string ApprovedMatieSecretKey;

	public static string DeclinedMatieSecretKey;

	public static string RemovedMatieSecretkey;

	/// <summary>
	/// Totals for one visit to the gift screen. LogGiftScreenOpen creates it. LogGiftsSent and
	/// GetGiftsTypeAndAmounts dereference it, so LogGiftScreenOpen must run before them.
	/// </summary>
	private static GiftScreenCloseData _giftScreenCloseData;

	private static float _miniGameStartTime;

	/// <summary>
	/// Open-time data that LogStoreOpen keeps so LogStoreClose can report the same trigger and
	/// extra data. It is null when the store was opened without data.
	/// </summary>
	private static PremiumStoreAnalytics _premiumStoreAnalyticsData;

	/// <summary>
	/// Quest type name to quest id map built by LogQuestInSession. SendEndSession includes it, and
	/// it stays null until a quest list has been logged.
	/// </summary>
	private static Dictionary<string, object> _allQuests;

	/// <summary>
	/// Sentinel -1 means no island sale amount is set. SendEndSession includes the value only when
	/// it is 0 or more. No method here returns it to -1.
	/// </summary>
	private static long _expectedCashSpentInSale = -1L;

	/// <summary>
	/// Only this class can read it. LogSession resets it to false and SendEndSession reports it as
	/// ContinuousPress.
	/// </summary>
	public static bool IsAutoSpinContinuousPress { private get; set; }

	/// <summary>
	/// Set from loginResponse.Key in Init.
	/// </summary>
	public static string DistinctID { get; private set; }

	/// <summary>
	/// These three are set together by SetPlayerIdentifiers. LogSession sends Udid as UDID, so it
	/// is null there unless SetPlayerIdentifiers ran first.
	/// </summary>
	public static string Udid { get; private set; }

	public static string Gcid { get; private set; }

	public static string Fbid { get; private set; }

	public static string PublicIP { get; private set; }

	/// <summary>
	/// Seeded by Init from the login island level. OnPreEvent reports it and derives
	/// RemainingIslands from it; for example, with MaxIslandLevel 50 and a current island of 7,
	/// RemainingIslands is 43.
	/// </summary>
	public static int CurrentUserIsland { get; set; }

	public static bool IsInitialized
	{
		get
		{
			return _isInitialized;
		}
	}

	/// <summary>
	/// False when there is no login response or its Variables object is null, so callers need no
	/// null checks of their own.
	/// </summary>
	private static bool IsWoodenChestFeatureFlagEnabled
	{
		get
		{
			LoginResponse loginResponse = LoginResponseContainer.LoginResponse;
			bool flag = loginResponse != null && loginResponse.Variables != null;
			return flag && loginResponse.Variables.is_wooden_chest_enabled_v277;
		}
	}

	/// <summary>
	/// Subscribes all five of the sender's handlers. Registering the same sender twice would
	/// subscribe it twice and deliver each event twice; Init's _isInitialized guard confines
	/// registration to the first successful Init.
	/// </summary>
	private static void RegisterAnalyticsSender(IAnalyticsSender toRegister)
	{
		OnEvent += toRegister.OnEvent;
		OnStopTimedEvent += toRegister.OnStopTimedEvent;
		OnPlayerDataChange += toRegister.OnPlayerDataChange;
		OnPlayerTransaction += toRegister.OnPlayerTransaction;
		OnDataSyncRequest += toRegister.OnDataSyncRequested;
	}

	/// <summary>
	/// Enum arguments are sent as their member names, and the reason and group type strings are
	/// sent as given.
	/// </summary>
	public static void LogPromoPopupFailed(string popupId, PromotionalPopupType popupType, PromoPopupTriggerType promoTrigger, string promoFailReason, string extraData, string popupGroupType)
	{
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary[GetParamName(AnalyticsParams.PromoPopupId)] = popupId;
		dictionary[GetParamName(AnalyticsParams.PromoActionType)] = popupType.ToString();
		dictionary[GetParamName(AnalyticsParams.PromoTrigger)] = promoTrigger.ToString();
		dictionary[GetParamName(AnalyticsParams.PromoFailType)] = promoFailReason;
		dictionary[GetParamName(AnalyticsParams.ExtraData)] = extraData;
		dictionary[GetParamName(AnalyticsParams.Type)] = popupGroupType;
		LogComplexEvent(ComplexEventType.Promo_Popup_Failed, false, dictionary);
	}

	public static void LogPromoPopupOpened(string popupId, PromotionalPopupType popupType, PromoPopupTriggerType trigger, string extraData, string popupGroupType)
	{
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary[GetParamName(AnalyticsParams.PromoPopupId)] = popupId;
		dictionary[GetParamName(AnalyticsParams.PromoActionType)] = popupType.ToString();
		dictionary[GetParamName(AnalyticsParams.PromoTrigger)] = trigger.ToString();
		dictionary[GetParamName(AnalyticsParams.ExtraData)] = extraData;
		dictionary[GetParamName(AnalyticsParams.Type)] = popupGroupType;
		LogComplexEvent(ComplexEventType.Promo_Popup_Opened, false, dictionary);
	}

	/// <summary>
	/// Time shown is floored to whole seconds; 4.9 is reported as 4. This method sends extraData
	/// under PromotionalExtraData, whereas the opened and failed events send it under ExtraData.
	/// </summary>
	public static void LogPromoPopupClosed(string popupId, PromotionalPopupType popupType, PromoPopupTriggerType trigger, PromoPopupActionTakenType actionTaken, float showTime, string extraData, string popupGroupType)
	{
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary[GetParamName(AnalyticsParams.PromoPopupId)] = popupId;
		dictionary[GetParamName(AnalyticsParams.PromoActionType)] = popupType.ToString();
		dictionary[GetParamName(AnalyticsParams.PromoTrigger)] = trigger.ToString();
		dictionary[GetParamName(AnalyticsParams.PromoActionTaken)] = actionTaken.ToString();
		dictionary[GetParamName(AnalyticsParams.PromoTimeInPop)] = Mathf.FloorToInt(showTime);
		dictionary[GetParamName(AnalyticsParams.PromotionalExtraData)] = extraData;
		dictionary[GetParamName(AnalyticsParams.Type)] = popupGroupType;
		LogComplexEvent(ComplexEventType.Promo_Popup_Closed, false, dictionary);
	}

	/// <summary>
	/// Chooses the token from the current build configuration. Init calls it once directly and also
	/// subscribes it to CkmClient.OnServerChange, so the token is set before the first event and
	/// updated on every server switch.
	/// </summary>
	private static void OnServerChange()
	{
		BuildConfiguration configurable = ConfigurationSettings.Instance.Data.GetConfigurable<BuildConfiguration>();
		bool isProduction = configurable.IsProduction;
		Mixpanel.Token = ((!isProduction) ? MIXPANEL_DEV_KEY : MIXPANEL_PROD_KEY);
	}

	/// <summary>
	/// Stores device, game-center and social ids. LogSession reads Udid, so this should run before
	/// the session is logged.
	/// </summary>
	public static void SetPlayerIdentifiers(string udid, string gcid, string fbid)
	{
		AnalyticsManager.Udid = udid;
		Gcid = gcid;
		Fbid = fbid;
	}

	/// <summary>
	/// Prepares analytics after a login. _sessionSequence is reset even when loginResponse is null,
	/// but nothing else happens in that case. Delegate wiring and sender registration run only
	/// while _isInitialized is false, so senders passed to later calls are ignored. Every call with
	/// a login response rebuilds SuperProperties and resends the profile sync requests.
	/// </summary>
	public static void Init(LoginResponse loginResponse, IEnumerable<IAnalyticsSender> senders)
	{
		_sessionSequence = 0;
		if (loginResponse == null)
		{
			return;
		}
		if (!_isInitialized)
		{
			bool flag = "1".Equals(loginResponse.GetDynamicParameterByName(DynamicParameterStrings.IS_MIXPANEL_ENABLED, "1"));
			string dynamicParameterByName = loginResponse.GetDynamicParameterByName(DynamicParameterStrings.SQS_TRACKING_URL);
			// Subscribed before the sender handlers, so SuperProperties is refreshed before any
			// sender reads it for this event.
			OnEvent += OnPreEvent;
			foreach (IAnalyticsSender sender in senders)
			{
				RegisterAnalyticsSender(sender);
			}
			// Subscribing and then calling it directly sets the token immediately and keeps it in
			// step with later server changes.
			CkmClient.OnServerChange += OnServerChange;
			OnServerChange();
		}
		// A fresh dictionary is needed because the Add calls below would throw on keys left from
		// an earlier login.
		SuperProperties = new Dictionary<string, object>();
		DistinctID = loginResponse.Key;
		PublicIP = loginResponse.IP;
		SuperProperties.Add(PlayerData.TestID.ToString(), loginResponse.TestID);
		SuperProperties.Add(PlayerData.Profile.ToString(), loginResponse.ProfileID);
		SuperProperties.Add(PlayerData.Version.ToString(), JellyServiceLocator.GameConfig.BuildGameVersion);
		SuperProperties.Add(PlayerData.Version_Code.ToString(), JellyServiceLocator.GameConfig.BuildBundleVersionCode);
		SuperProperties.Add(PlayerData.ApplicationPlatform.ToString(), Application.platform.ToString());
		SuperProperties.Add(PlayerData.SystemLanguage.ToString(), Application.systemLanguage.ToString());
		SuperProperties.Add(PlayerData.OperatingSystem.ToString(), SystemInfo.operatingSystem);
		// Captured once here. OnPreEvent does not refresh this key, so it keeps the login-time
		// Facebook state until the next Init.
		SuperProperties.Add(PlayerData.ConnectedToFb.ToString(), Controller.PirateKingsFacebook.IsLoggedIn);
		SuperProperties.Add(PlayerData.UserIslandLevel.ToString(), loginResponse.Island.Level);
		SuperProperties.Add(PlayerData.CashBalance.ToString(), CkmClient.LatestPlayerImage.Cash);
		SuperProperties.Add(PlayerData.SessionNumber.ToString(), loginResponse.SessionNumber);
		SuperProperties.Add(PlayerData.StarBalance.ToString(), CkmClient.LatestPlayerImage.RankPoints);
		SuperProperties.Add(PlayerData.ItemBalance.ToString(), loginResponse.Island.GetItemBalance());
		SuperProperties.Add(PlayerData.JellyId.ToString(), loginResponse.JellyId);
		// UserProfile is added only when the login carries profile names, so the key is absent
		// rather than empty otherwise.
		if (!string.IsNullOrEmpty(loginResponse.UserProfileNames))
		{
			SuperProperties.Add(PlayerData.UserProfile.ToString(), loginResponse.UserProfileNames);
		}
		// SaleLive is true for any sale type other than None. The package keys that follow depend
		// on the type: Cash adds the cash package, Spins adds the spin package, and CashSpins adds
		// both.
		SuperProperties.Add(PlayerData.SaleLive.ToString(), loginResponse.PremiumStoreSaleType != PremiumStoreSaleType.None);
		if (loginResponse.PremiumStoreSaleType == PremiumStoreSaleType.Cash || loginResponse.PremiumStoreSaleType == PremiumStoreSaleType.CashSpins)
		{
			SuperProperties.Add(PlayerData.SaleCashPackage.ToString(), loginResponse.CashStorePremiumPackage.ID);
		}
		if (loginResponse.PremiumStoreSaleType == PremiumStoreSaleType.Spins || loginResponse.PremiumStoreSaleType == PremiumStoreSaleType.CashSpins)
		{
			// A missing spin package or package id only writes a debug log and leaves
			// SaleSpinPackage out.
			if (loginResponse.SpinStorePremiumPackage != null && loginResponse.SpinStorePremiumPackage.ID != null)
			{
				SuperProperties.Add(PlayerData.SaleSpinPackage.ToString(), loginResponse.SpinStorePremiumPackage.ID);
			}
			else
			{
				Debugger.Log("loginResponse.SpinStorePremiumPackage is null", Debugger.LogLevelType.Log, null);
			}
		}
		// SaleButtonLive is present in both cases. SaleButtonWithTimer is added only when icon
		// data exists.
		SuperProperties.Add(PlayerData.SaleButtonLive.ToString(), loginResponse.PromotionalIconData != null);
		if (loginResponse.PromotionalIconData != null)
		{
			SuperProperties.Add(PlayerData.SaleButtonWithTimer.ToString(), loginResponse.PromotionalIconData.TimerEnabled);
		}
		CurrentUserIsland = loginResponse.Island.Level;
		// Read before the sync requests are built and passed into the set-once request, so the
		// first recorded value is the Facebook state at the start of play.
		bool beganPlayingAsFacebookUser = GameMidLoad.DidConnectToFacebook;
		// Four requests are sent in order: session values that overwrite, Facebook values written
		// once, platform values merged by union, and the account key plus preload Facebook flag
		// written once.
		IAnalyticsSyncRequest request = CreatePlayerSessionSetDataRequest(loginResponse);
		SyncAnalyticsData(request);
		IAnalyticsSyncRequest request2 = CreatePlayerSessionSetOnceDataRequest();
		SyncAnalyticsData(request2);
		IAnalyticsSyncRequest request3 = CreateApplicationUnionDataRequest();
		SyncAnalyticsData(request3);
		IAnalyticsSyncRequest request4 = CreateAdditionalDataSetOnceRequest(loginResponse, beganPlayingAsFacebookUser);
		SyncAnalyticsData(request4);
		// Device model is added after the sync requests under the AndroidDevice key, whatever the
		// platform.
		SuperProperties.Add(PlayerData.AndroidDevice.ToString(), SystemInfo.deviceModel);
		// Set last, so a throw anywhere above leaves the one-time wiring eligible to run again on
		// the next Init.
		_isInitialized = true;
	}

	/// <summary>
	/// Builds the overwrite-style profile request from login data and current services. Add returns
	/// the request, which allows the chain. IsViral is added only when true. CurrentPlayerAvatar is
	/// dereferenced without a check, so the avatar inventory must hold a current avatar.
	/// AvatarBalance is added only once the inventory is loaded.
	/// </summary>
	private static IAnalyticsSyncRequest CreatePlayerSessionSetDataRequest(LoginResponse loginResponse)
	{
		IPirateKingsFacebook pirateKingsFacebook = Controller.PirateKingsFacebook;
		IAnalyticsSyncRequest analyticsSyncRequestSet = AnalyticsSyncRequestFactory.CreateSet().Add(PlayerData.name.ToString(), loginResponse.PlayerMetaData.Name).Add(PlayerData.LatestTest.ToString(), loginResponse.TestID)
			.Add(PlayerData.LatestProfile.ToString(), loginResponse.ProfileID)
			.Add(PlayerData.IslandID.ToString(), loginResponse.Island.Level)
			.Add(PlayerData.LatestVersion.ToString(), JellyServiceLocator.GameConfig.BuildGameVersion)
			.Add(PlayerData.ConnectedToFb.ToString(), pirateKingsFacebook.IsLoggedIn)
			.Add(PlayerData.PublicID.ToString(), loginResponse.PlayerMetaData.PublicId)
			.Add(PlayerData.AppLanguage.ToString(), Controller.LanguageManager.CurrentLanguageName)
			.Add(PlayerData.TotalStars.ToString(), loginResponse.PlayerMetaData.RankPoints)
			.Add(PlayerData.JellyId.ToString(), loginResponse.JellyId);
		if (loginResponse.IsViral)
		{
			analyticsSyncRequestSet.Add(PlayerData.IsViral.ToString(), true);
		}
		analyticsSyncRequestSet.Add(PlayerData.PirateCredits.ToString(), JellyServiceLocator.PirateAvatarController.PirateCreditsAmount);
		analyticsSyncRequestSet.Add(PlayerData.AvatarName.ToString(), JellyServiceLocator.PirateAvatarsInventory.CurrentPlayerAvatar.Id);
		if (JellyServiceLocator.PirateAvatarsInventory.IsInventoryLoaded)
		{
			analyticsSyncRequestSet.Add(PlayerData.AvatarBalance.ToString(), JellyServiceLocator.PirateAvatarsInventory.OwnedAvatarCount);
		}
		return analyticsSyncRequestSet;
	}

	/// <summary>
	/// Sends friend counts as overwrite-style profile values. Facebook counts need both the saved
	/// connection flag and a live login. The in-game friend count is sent in every case.
	/// </summary>
	public static void LogFriendsData()
	{
		IAnalyticsSyncRequest analyticsSyncRequestSet = AnalyticsSyncRequestFactory.CreateSet();
		IPirateKingsFacebook pirateKingsFacebook = Controller.PirateKingsFacebook;
		if (SaveManager.IsConnectedToFacebook && pirateKingsFacebook.IsLoggedIn)
		{
			analyticsSyncRequestSet.Add(PlayerData.T_Friends_FB_Playing.ToString(), pirateKingsFacebook.PlayingFriendsAmount);
			analyticsSyncRequestSet.Add(PlayerData.T_Friends_FB_Inviteable.ToString(), pirateKingsFacebook.InvitableFriendsAmount);
		}
		analyticsSyncRequestSet.Add(PlayerData.T_Friends_InGame.ToString(), Controller.FriendsManager.Friends.Count);
		SyncAnalyticsData(analyticsSyncRequestSet);
	}

	/// <summary>
	/// Writes Facebook demographics once. Each field is added only when non-empty, and the friends
	/// permission only when granted, so a missing or false value from this login is not recorded by
	/// this request.
	/// </summary>
	private static IAnalyticsSyncRequest CreatePlayerSessionSetOnceDataRequest()
	{
		IPirateKingsFacebook pirateKingsFacebook = Controller.PirateKingsFacebook;
		IAnalyticsSyncRequest analyticsSyncRequestSetOnce = AnalyticsSyncRequestFactory.CreateSetOnce();
		if (!string.IsNullOrEmpty(pirateKingsFacebook.Gender))
		{
			analyticsSyncRequestSetOnce.Add(PlayerData.FB_Gender.ToString(), pirateKingsFacebook.Gender);
		}
		if (!string.IsNullOrEmpty(pirateKingsFacebook.ThirdPartyId))
		{
			analyticsSyncRequestSetOnce.Add(PlayerData.FB_ThirdPartyId.ToString(), pirateKingsFacebook.ThirdPartyId);
		}
		if (!string.IsNullOrEmpty(pirateKingsFacebook.MinAge))
		{
			analyticsSyncRequestSetOnce.Add(PlayerData.FB_MinAge.ToString(), pirateKingsFacebook.MinAge);
		}
		if (!string.IsNullOrEmpty(pirateKingsFacebook.MaxAge))
		{
			analyticsSyncRequestSetOnce.Add(PlayerData.FB_MaxAge.ToString(), pirateKingsFacebook.MaxAge);
		}
		if (pirateKingsFacebook.IsFriendsPermissionGranted)
		{
			analyticsSyncRequestSetOnce.Add(PlayerData.FB_FriendPermissions.ToString(), pirateKingsFacebook.IsFriendsPermissionGranted);
		}
		return analyticsSyncRequestSetOnce;
	}

	/// <summary>
	/// Union request that merges platform, language, operating system, game version and device
	/// model into the profile's collected values, building a history across sessions.
	/// </summary>
	private static IAnalyticsSyncRequest CreateApplicationUnionDataRequest()
	{
		return AnalyticsSyncRequestFactory.CreateUnion().Add(PlayerData.ApplicationPlatform.ToString(), Application.platform.ToString()).Add(PlayerData.SystemLanguage.ToString(), Application.systemLanguage.ToString())
			.Add(PlayerData.OperatingSystem.ToString(), SystemInfo.operatingSystem)
			.Add(PlayerData.PlayedVersions.ToString(), JellyServiceLocator.GameConfig.BuildGameVersion)
			.Add(PlayerData.AndroidDevice.ToString(), SystemInfo.deviceModel);
	}

	/// <summary>
	/// Writes the account key as CKID and the Facebook state at the start of play, both as set-once
	/// values.
	/// </summary>
	private static IAnalyticsSyncRequest CreateAdditionalDataSetOnceRequest(LoginResponse loginResponse, bool beganPlayingAsFacebookUser)
	{
		return AnalyticsSyncRequestFactory.CreateSetOnce().Add(PlayerData.CKID.ToString(), loginResponse.Key).Add(PlayerData.PreloadConnectedToFb.ToString(), beganPlayingAsFacebookUser);
	}

	/// <summary>
	/// Single funnel for profile requests, so every sync goes through OnDataSyncRequest.
	/// </summary>
	private static void SyncAnalyticsData(IAnalyticsSyncRequest request)
	{
		OnDataSyncRequest.SafeInvoke(request);
	}

	/// <summary>
	/// Runs before the senders on each OnEvent call and updates SuperProperties in place. Fields
	/// that need the player image are written only when it exists; otherwise the previous values
	/// stay. The tournament and challenge values come from promises, so if a promise resolves
	/// later, its values appear only on later events.
	/// </summary>
	private static void OnPreEvent(string eventId, bool isTimed, Dictionary<string, object> parameters)
	{
		bool flag = CkmClient.LatestPlayerImage != null;
		bool flag2 = false;
		if (flag && IsWoodenChestFeatureFlagEnabled)
		{
			// The threshold comes from GetOfferMinSpinsAmount, which returns -1 when the parameter
			// is unset. With -1 and a balance of 0 spins, 0 <= -1 is false, so the opportunity
			// flag stays false.
			bool flag3 = CkmClient.LatestPlayerImage.Spins <= GetOfferMinSpinsAmount();
			flag2 = IncentiveManager.IsVideosAvailable && !IncentiveManager.ReachedMainscreenRVMaxCap && flag3;
		}
		SetAppsFlyerId();
		SuperProperties[AnalyticsParams.VideoOfferOpportunity.ToString()] = flag2;
		// Post-increment writes the current number and then advances it; starting from 0, events
		// are numbered 0, 1, 2.
		SuperProperties[AnalyticsParams.EventNumber.ToString()] = _sessionSequence++;
		if (flag)
		{
			SuperProperties[PlayerData.UserIslandLevel.ToString()] = CurrentUserIsland;
			SuperProperties[PlayerData.ShieldBalance.ToString()] = CkmClient.LatestPlayerImage.Shields;
			SuperProperties[PlayerData.CashBalance.ToString()] = CkmClient.LatestPlayerImage.Cash;
			SuperProperties[PlayerData.StarBalance.ToString()] = CkmClient.LatestPlayerImage.RankPoints;
			SuperProperties[PlayerData.SpinsBalance.ToString()] = CkmClient.LatestPlayerImage.Spins;
			SuperProperties[PlayerData.RemainingIslands.ToString()] = Island.MaxIslandLevel - CurrentUserIsland;
			if (JellyServiceLocator.IslandShop != null)
			{
				int itemBalance = JellyServiceLocator.IslandShop.GetItemBalance();
				// -1 from GetItemBalance means no balance, and the previous ItemBalance value is
				// then kept.
				if (itemBalance != -1)
				{
					SuperProperties[PlayerData.ItemBalance.ToString()] = itemBalance;
				}
			}
		}
		// Pirate and bucket balances are refreshed only when the cash collector exists, is enabled
		// and is not locked.
		if (JellySingletonHolder<IslandCashCollector, IslandCashCollector>.Instance != null && JellySingletonHolder<IslandCashCollector, IslandCashCollector>.Instance.IsEnabled && !JellySingletonHolder<IslandCashCollector, IslandCashCollector>.Instance.IsLocked)
		{
			SuperProperties[PlayerData.PirateBalance.ToString()] = CompletedIslandsDataManager.GetTotalPirateAmount();
			SuperProperties[PlayerData.BucketBalance.ToString()] = CompletedIslandsDataManager.GetCurrentBucketCashAmount();
		}
		if (LoginResponseContainer.LoginResponse != null && LoginResponseContainer.LoginResponse.PromotionalIconData != null && LoginResponseContainer.LoginResponse.PromotionalIconData.TimerEnabled)
		{
			// Remaining sale seconds minus the seconds since startup, floored. For example, 3600
			// remaining at login and 600.7 seconds since startup give 2999.
			SuperProperties[PlayerData.SaleTimerLeft.ToString()] = Mathf.FloorToInt(LoginResponseContainer.LoginResponse.RemainingSaleSecondsV34 - Time.realtimeSinceStartup);
		}
		else
		{
			// Writing null keeps the key present with an empty value when no timed sale is
			// running.
			SuperProperties[PlayerData.SaleTimerLeft.ToString()] = null;
		}
		PowerUpsSuperProperties();
		GiftingSuperProperties();
		TournamentsSuperProperties();
		ChallengeSuperProperties();
	}

	public static void SetPowerupsFeatureFlag(bool isEnabled)
	{
		_powerUpfeatureflag = isEnabled;
	}

	/// <summary>
	/// Any exception, and any rejected promise through the empty Catch, is ignored, so tournament
	/// problems never stop the event being sent. Values are written only when the first tournament
	/// resolves to a non-null object.
	/// </summary>
	private static void TournamentsSuperProperties()
	{
		try
		{
			ITournamentsService instance = Controller.GameplayContext.GetInstance<ITournamentsService>();
			if (instance != null && instance.IsInitialized && instance.HasTournaments)
			{
				instance.GetFirstTournament().Catch(delegate
				{
				}).Done(delegate(Tournament t)
				{
					if (t != null)
					{
						SuperProperties[PlayerData.TournamentPointsBalance.ToString()] = t.CurrentPlayerScore;
						SuperProperties[PlayerData.TournamentTimer.ToString()] = t.RemainingSeconds;
						SuperProperties[PlayerData.TournamentLBID.ToString()] = t.LeaderboardId;
					}
				});
			}
		}
		catch
		{
		}
	}

	/// <summary>
	/// Same pattern as TournamentsSuperProperties: exceptions and rejections are ignored, and
	/// points and tier are written only for a non-null challenge.
	/// </summary>
	private static void ChallengeSuperProperties()
	{
		try
		{
			IChallengeService instance = Controller.GameplayContext.GetInstance<IChallengeService>();
			if (instance != null && instance.HasChallenge)
			{
				instance.GetChallengeInfo().Catch(delegate
				{
				}).Done(delegate(Challenge c)
				{
					if (c != null)
					{
						SuperProperties[PlayerData.ChallengePointsBalance.ToString()] = c.CurrentPlayerScore;
						SuperProperties[PlayerData.ChallengeTier.ToString()] = c.AnalyticsTierIndex;
					}
				});
			}
		}
		catch
		{
		}
	}

	/// <summary>
	/// Fills Ads_AppsFlyerId when the key is missing or holds null. Once a non-null id is stored it
	/// is not overwritten on later events.
	/// </summary>
	private static void SetAppsFlyerId()
	{
		string key = PlayerData.Ads_AppsFlyerId.ToString();
		bool flag = SuperProperties.ContainsKey(key) && SuperProperties[key] != null;
		if (!flag)
		{
			if (SuperProperties.ContainsKey(key))
			{
				SuperProperties[key] = JellyServiceLocator.AppsFlyerManager.AppsflyerId;
			}
			else
			{
				SuperProperties.Add(key, JellyServiceLocator.AppsFlyerManager.AppsflyerId);
			}
		}
	}

	/// <summary>
	/// Does nothing unless SetPowerupsFeatureFlag enabled power-ups and the manager is initialized.
	/// Values are written when the promise resolves. Keys for power-ups that are no longer active
	/// are not removed here.
	/// </summary>
	private static void PowerUpsSuperProperties()
	{
		if (!_powerUpfeatureflag)
		{
			return;
		}
		IPowerupManager powerupManager = Controller.PowerupManager;
		if (powerupManager == null || !powerupManager.IsInitialized)
		{
			return;
		}
		powerupManager.GetActivePowerupsAsList().Then(delegate(List<PowerupBase> powerups)
		{
			AddPropertiesForActivePowerups(powerups);
		});
	}

	/// <summary>
	/// Only timed power-ups are used, keyed by type, with their remaining seconds as the value.
	/// Other types and non-timed power-ups are skipped. A null or empty list changes nothing.
	/// </summary>
	private static void AddPropertiesForActivePowerups(List<PowerupBase> powerups)
	{
		if (powerups == null || powerups.Count == 0)
		{
			return;
		}
		foreach (PowerupBase item in powerups)
		{
			TimedPowerup timedPowerup = item as TimedPowerup;
			if (timedPowerup == null)
			{
				continue;
			}
			switch (item.Type)
			{
			case PowerupType.CashMultiplier:
				SuperProperties[PlayerData.CashWheelPU.ToString()] = timedPowerup.RemainingSeconds;
				break;
			case PowerupType.SpinRegeneration:
				SuperProperties[PlayerData.FasterSpinRegPU.ToString()] = timedPowerup.RemainingSeconds;
				break;
			case PowerupType.SpinCap:
				SuperProperties[PlayerData.SpinBarPU.ToString()] = timedPowerup.RemainingSeconds;
				break;
			}
		}
	}

	public static void EnterGameCenter()
	{
		LogComplexEvent(ComplexEventType.Enter_Game_Center, false, null);
	}

	/// <summary>
	/// Reads the threshold from the login's dynamic parameters with "-1" as the default. Text that
	/// doesn't parse, or a negative number, gives -1: "abc" gives -1 and "5" gives 5. LoginResponse
	/// must be non-null when this is called.
	/// </summary>
	private static int GetOfferMinSpinsAmount()
	{
		string dynamicParameterByName = LoginResponseContainer.LoginResponse.GetDynamicParameterByName(DynamicParameterStrings.OFFERS_MIN_SPINS_AMOUNT, "-1");
		int result;
		if (!int.TryParse(dynamicParameterByName, out result) || result < 0)
		{
			result = -1;
		}
		return result;
	}

	/// <summary>
	/// Clears only the daily-bonus figures; the session totals in _cashEarned and
	/// _cashEarnedFromSlotinSession are not touched.
	/// </summary>
	public static void ResetDailyEarnings()
	{
		_cashEarnedFromSlotinScene = 0L;
		_dailyChestEarnings = 0L;
	}

	public static void SetChestEarningAmount(long amount)
	{
		_dailyChestEarnings = amount;
	}

	/// <summary>
	/// Zero and negative amounts are ignored. A slot-machine win of 500 raises all three totals by
	/// 500. A non-slot gain of 200 raises only _cashEarned.
	/// </summary>
	public static void AddEarnings(long amount, bool fromSlotMachine = false)
	{
		if (amount > 0)
		{
			if (fromSlotMachine)
			{
				_cashEarnedFromSlotinSession += amount;
				_cashEarnedFromSlotinScene += amount;
			}
			_cashEarned += amount;
		}
	}

	/// <summary>
	/// Only the two notification keys are accepted; any other PlayerData value is dropped without
	/// sending anything.
	/// </summary>
	public static void UpdateNotificationPrefs(PlayerData notificationType, bool status)
	{
		if (notificationType == PlayerData.NotificationsAttackStealDisabled || notificationType == PlayerData.NotificationsGeneralDisabled)
		{
			IAnalyticsSyncRequest request = AnalyticsSyncRequestFactory.CreateSet(notificationType.ToString(), status);
			SyncAnalyticsData(request);
		}
	}

	public static void UpdateAutoSpinPrefs(bool isDisabled)
	{
		IAnalyticsSyncRequest request = AnalyticsSyncRequestFactory.CreateSet(PlayerData.AutoSpinDisabled.ToString(), isDisabled);
		SyncAnalyticsData(request);
	}

	/// <summary>
	/// Union merges the new avatar names into the profile's collected list instead of replacing it.
	/// </summary>
	public static void UpdateAvatarsCollected(List<string> newAvatarsCollected)
	{
		IAnalyticsSyncRequest request = AnalyticsSyncRequestFactory.CreateUnion().Add(PlayerData.AvatarCollected.ToString(), newAvatarsCollected);
		SyncAnalyticsData(request);
	}

	public static void UpdateUniqueAvatars()
	{
		IAnalyticsSyncRequest request = AnalyticsSyncRequestFactory.CreateSet(PlayerData.AvatarBalance.ToString(), JellyServiceLocator.PirateAvatarsInventory.OwnedAvatarCount);
		SyncAnalyticsData(request);
	}

	/// <summary>
	/// Forwards to the subscribers when any exist; otherwise the call does nothing.
	/// </summary>
	private static void LogTransaction(DateTime time, float price)
	{
		if (OnPlayerTransaction != null)
		{
			OnPlayerTransaction(time, price);
		}
	}

	/// <summary>
	/// Sends the enum name as the event id with no parameter dictionary. When isTimed is true,
	/// EndSimpleTimedEvent with the same type stops the timer.
	/// </summary>
	public static void LogSimpleEvent(SimpleEventType eventType, bool isTimed)
	{
		string eventName = GetEventName(eventType);
		if (OnEvent != null)
		{
			OnEvent(eventName, isTimed);
		}
	}

	/// <summary>
	/// Overload for ids that are already strings and not part of SimpleEventType.
	/// </summary>
	public static void LogSimpleEvent(string eventId, bool isTimed)
	{
		if (OnEvent != null)
		{
			OnEvent(eventId, isTimed);
		}
	}

	public static void EndSimpleTimedEvent(SimpleEventType eventType)
	{
		string eventName = GetEventName(eventType);
		if (OnStopTimedEvent != null)
		{
			OnStopTimedEvent(eventName);
		}
	}

	/// <summary>
	/// String overload, used where the id is built at run time, as in LogSpin, or converted by the
	/// caller, as in LogAvatarChange.
	/// </summary>
	private static void LogComplexEvent(string eventId, bool isTimed, Dictionary<string, object> parameters)
	{
		if (OnEvent != null)
		{
			OnEvent(eventId, isTimed, parameters);
		}
	}

	private static void LogComplexEvent(ComplexEventType eventType, bool isTimed, Dictionary<string, object> parameters)
	{
		string eventName = GetEventName(eventType);
		if (OnEvent != null)
		{
			OnEvent(eventName, isTimed, parameters);
		}
	}

	/// <summary>
	/// Stops a timed event by its enum name. Parameters default to null for callers that pass none.
	/// </summary>
	private static void EndComplexTimedEvent(ComplexEventType eventType, Dictionary<string, object> parameters = null)
	{
		string eventName = GetEventName(eventType);
		if (OnStopTimedEvent != null)
		{
			OnStopTimedEvent(eventName, parameters);
		}
	}

	/// <summary>
	/// Starts a session and takes the start-of-session snapshot that SendEndSession later compares
	/// against. It does nothing when CkmClient is null. LatestPlayerImage is dereferenced without a
	/// check, so the player image must already exist. The profile's TotalSessions is increased by 1
	/// after General_New_Session is sent.
	/// </summary>
	public static void LogSession()
	{
		if (CkmClient == null)
		{
			return;
		}
		// Video counters are reset before the snapshot, so the session-end video figures cover
		// this session only.
		ResetRemoteAnalyticCounters();
		_totalSpinsInSession = 0;
		_spinClicksInSession = 0;
		_shieldAmountStart = CkmClient.LatestPlayerImage.Shields;
		// Chained assignment zeroes both cash totals in one statement; the same form on the claims
		// line zeroes the claim amount and count.
		_cashEarnedFromSlotinSession = (_cashEarned = 0L);
		_sessionStartDate = DateTime.Now;
		_spinsAtSessionsStart = CkmClient.LatestPlayerImage.Spins;
		_cashRateStart = CompletedIslandsDataManager.GetTotalCashRate();
		_totalClaimAmount = (_totalClaims = 0);
		IsAutoSpinContinuousPress = false;
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary[GetParamName(AnalyticsParams.SpinsAmount)] = CkmClient.LatestPlayerImage.Spins;
		dictionary[GetParamName(AnalyticsParams.StoreEligible)] = IsStoreEligible();
		dictionary[GetParamName(AnalyticsParams.PirateAmountStart)] = CountPirates();
		dictionary[GetParamName(AnalyticsParams.PreLoginLoadingDuration)] = LoginTimeAnalyticsStampper.TotalPreloginLoadingSecs;
		// PreLoginMenuDuration is left out when the pre-login menu time is approximately 0,
		// meaning the menu was not shown.
		if (!Mathf.Approximately(LoginTimeAnalyticsStampper.TotalPreloginButtonsShowSecs, 0f))
		{
			dictionary[GetParamName(AnalyticsParams.PreLoginMenuDuration)] = LoginTimeAnalyticsStampper.TotalPreloginButtonsShowSecs;
		}
		dictionary[GetParamName(AnalyticsParams.AdvertiserID)] = JellyUniqueIdentifierUtil.GetAdvertiserId();
		dictionary[GetParamName(AnalyticsParams.UDID)] = Udid;
		dictionary[GetParamName(AnalyticsParams.AvatarName)] = JellyServiceLocator.PirateAvatarsInventory.CurrentPlayerAvatar.Id;
		PreloginManager preloginManager = JellyServiceLocator.PreloginManager;
		// The deep link id is added only when non-empty, so PushNotificationId appears only for
		// sessions opened from a notification.
		string value = preloginManager.PushNotificationDeepLinkHandler.DeepLinkNotificationData.Id;
		if (!value.IsNullOrEmpty())
		{
			dictionary[GetParamName(AnalyticsParams.PushNotificationId)] = value;
		}
		IPirateKingsFacebook pirateKingsFacebook = Controller.PirateKingsFacebook;
		if (pirateKingsFacebook.IsLoggedIn)
		{
			SetNewSessionFaceBookProperties(dictionary);
		}
		// IsFBcached is checked separately from IsLoggedIn, so it can be sent for a player who is
		// not logged in.
		if (pirateKingsFacebook.IsCached)
		{
			dictionary[GetParamName(AnalyticsParams.IsFBcached)] = true;
		}
		SetNewSessionRewardVideoCaps(dictionary);
		LogComplexEvent(ComplexEventType.General_New_Session, false, dictionary);
		IAnalyticsSyncRequest request = AnalyticsSyncRequestFactory.CreateAdd(PlayerData.TotalSessions.ToString(), 1);
		SyncAnalyticsData(request);
		// Runs after General_New_Session has been sent, so any automatic News_Open event comes
		// after it.
		CheckIfNewsOpenedOnLogin();
	}

	/// <summary>
	/// Returns null when no shop service exists. Callers then leave MGAPAvailable out.
	/// </summary>
	private static List<string> GetMgapShopItems()
	{
		if (Shop == null)
		{
			return null;
		}
		return Shop.GetMgapShopItems();
	}

	/// <summary>
	/// Any unread news at login counts as news opened automatically.
	/// </summary>
	private static void CheckIfNewsOpenedOnLogin()
	{
		bool flag = JellySingletonHolder<NewsManager, NewsManager>.Instance.UnreadNewsCount > 0;
		if (flag)
		{
			LogNewsOpendOnStart();
		}
	}

	private static void LogNewsOpendOnStart()
	{
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary[GetParamName(AnalyticsParams.Trigger)] = "Automatic";
		dictionary[GetParamName(AnalyticsParams.SrcScene)] = JellySingletonHolder<TransitionManager, TransitionManager>.Instance.CurrentState.ToString();
		LogComplexEvent(ComplexEventType.News_Open, false, dictionary);
	}

	/// <summary>
	/// Reward video caps come straight from the login response, which must be non-null along with
	/// its Variables.
	/// </summary>
	private static void SetNewSessionRewardVideoCaps(Dictionary<string, object> parameters)
	{
		parameters[GetParamName(AnalyticsParams.MainVideoCap)] = LoginResponseContainer.LoginResponse.Variables.rewarded_videos_limit;
		parameters[GetParamName(AnalyticsParams.MainMenuCap)] = LoginResponseContainer.LoginResponse.RemainingWoodenChestBonuses;
		parameters[GetParamName(AnalyticsParams.OutOfSpinsCap)] = LoginResponseContainer.LoginResponse.RemainingOutOfSpinsWoodenChestBonuses;
		parameters[GetParamName(AnalyticsParams.DailyBonusCap)] = LoginResponseContainer.LoginResponse.RemainingSlotWoodenChestBonuses;
	}

	/// <summary>
	/// Age bounds are sent even when empty. The friends permission is added only when granted.
	/// </summary>
	private static void SetNewSessionFaceBookProperties(Dictionary<string, object> parameters)
	{
		IPirateKingsFacebook pirateKingsFacebook = Controller.PirateKingsFacebook;
		parameters[GetParamName(AnalyticsParams.FB_MinAge)] = pirateKingsFacebook.MinAge;
		parameters[GetParamName(AnalyticsParams.FB_MaxAge)] = pirateKingsFacebook.MaxAge;
		if (pirateKingsFacebook.IsFriendsPermissionGranted)
		{
			parameters[GetParamName(AnalyticsParams.FB_FriendPermissions)] = true;
		}
	}

	/// <summary>
	/// Eligible when the shop is initialized and lists at least one product id.
	/// </summary>
	private static bool IsStoreEligible()
	{
		return Controller.PirateKingsShop.IsInitialized && Controller.PirateKingsShop.ProductIds.Count > 0;
	}

	private static void ResetRemoteAnalyticCounters()
	{
		IncentiveManager.ResetVideoAnalytics();
	}

	/// <summary>
	/// Adds up the upgrade level of every island below the current one. At island level 4 it sums
	/// islands 1, 2 and 3; at level 1 the loop does not run and the result is 0.
	/// </summary>
	private static int CountPirates()
	{
		int num = 0;
		for (int i = 1; i < LoginResponseContainer.LoginResponse.Island.Level; i++)
		{
			num += CompletedIslandsDataManager.GetCompletedIslandUpgradeLevel(i);
		}
		return num;
	}

	/// <summary>
	/// Session length is cut to whole seconds by the int cast, so 125.9 seconds becomes 125. Only
	/// the spin counters are zeroed here; cash and claim totals are zeroed by the next LogSession.
	/// </summary>
	public static void LogEndSession()
	{
		SendEndSession((int)(DateTime.Now - _sessionStartDate).TotalSeconds, _totalSpinsInSession, _spinClicksInSession);
		_totalSpinsInSession = 0;
		_spinClicksInSession = 0;
	}

	/// <summary>
	/// Session-end event. It reports counters gathered since LogSession and the start-of-session
	/// snapshot. Optional keys are left out when their source is missing: MultiplierUsed without a
	/// wheel bets controller, VideoOfferOpportunityInSession without the wooden chest flag,
	/// IslandSaleCashAmount while the sale value is -1, and MGAPAvailable without a shop.
	/// </summary>
	private static void SendEndSession(int totalSeconds, int totalSpinsInSession, int spinClicksInSession)
	{
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary[GetParamName(AnalyticsParams.CoinsBalance)] = JellySingletonHolder<SlotMachine, SlotMachine>.Instance.CoinCount;
		dictionary[GetParamName(AnalyticsParams.VideoOfferRequested)] = IncentiveManager.VideosRequested;
		dictionary[GetParamName(AnalyticsParams.VideoOfferAvailable)] = IncentiveManager.VideosAvailable;
		dictionary[GetParamName(AnalyticsParams.VideoOfferComplete)] = IncentiveManager.VideosCompleted;
		dictionary[GetParamName(AnalyticsParams.SessionLength)] = totalSeconds;
		dictionary[GetParamName(AnalyticsParams.TotalSpinsInSession)] = totalSpinsInSession;
		dictionary[GetParamName(AnalyticsParams.Clicks)] = spinClicksInSession;
		dictionary[GetParamName(AnalyticsParams.TotalCashEarned)] = _cashEarned;
		dictionary[GetParamName(AnalyticsParams.CashEarnedFromSlotMachine)] = _cashEarnedFromSlotinSession;
		dictionary[GetParamName(AnalyticsParams.SpinAmountStart)] = _spinsAtSessionsStart;
		dictionary[GetParamName(AnalyticsParams.ShieldAmountStart)] = _shieldAmountStart;
		dictionary[GetParamName(AnalyticsParams.CashRateStart)] = _cashRateStart;
		dictionary[GetParamName(AnalyticsParams.TotalClaimsInSession)] = _totalClaims;
		dictionary[GetParamName(AnalyticsParams.TotalCashClaimed)] = _totalClaimAmount;
		dictionary[GetParamName(AnalyticsParams.ContinuousPress)] = IsAutoSpinContinuousPress;
		dictionary[GetParamName(AnalyticsParams.AllQuests)] = _allQuests;
		IWheelBetsController wheelBetsController = Controller.WheelBetsController;
		if (wheelBetsController != null)
		{
			dictionary[GetParamName(AnalyticsParams.MultiplierUsed)] = wheelBetsController.CurrentBetMultiplier;
		}
		dictionary[GetParamName(AnalyticsParams.TotalPromos)] = DisplayedPromoPopupsCount;
		if (IsWoodenChestFeatureFlagEnabled)
		{
			dictionary[GetParamName(AnalyticsParams.VideoOfferOpportunityInSession)] = IncentiveManager.WasVideoAvilableInSession;
		}
		dictionary[GetParamName(AnalyticsParams.ConnectedToGC)] = SaveManager.IsConnectedToGameCenter;
		dictionary[GetParamName(AnalyticsParams.AvatarName)] = Controller.PirateAvatarsInventory.CurrentPlayerAvatar.Id;
		if (_expectedCashSpentInSale >= 0)
		{
			dictionary[GetParamName(AnalyticsParams.IslandSaleCashAmount)] = _expectedCashSpentInSale;
		}
		List<string> mgapShopItems = GetMgapShopItems();
		if (mgapShopItems != null)
		{
			dictionary[GetParamName(AnalyticsParams.MGAPAvailable)] = mgapShopItems;
		}
		LogComplexEvent(ComplexEventType.General_End_Session, false, dictionary);
	}

	public static bool AttemptLogStoredEndSession()
	{
		return false;
	}

	public static void LogCloseGame()
	{
	}

	/// <summary>
	/// Adds the spin cost to the session spin sum and counts the click. spinID is written to the
	/// profile as TotalSpins.
	/// </summary>
	public static void LogSpin(int currentSpinCost, int spinID, WheelSegmentEconomy resultEconomy)
	{
		_totalSpinsInSession += currentSpinCost;
		_spinClicksInSession++;
		IAnalyticsSyncRequest request = AnalyticsSyncRequestFactory.CreateSet(PlayerData.TotalSpins.ToString(), spinID);
		SyncAnalyticsData(request);
		// Milestone events are sent for spin ids up to 40 and for exactly 100 and 1000. Spin 7
		// produces "General_Total_Spins_7", while spin 41 produces none.
		bool flag = spinID <= 40 || spinID == 100 || spinID == 1000;
		if (flag)
		{
			string eventId = string.Format("{0}_{1}", GetEventName(ComplexEventType.General_Total_Spins), spinID);
			Dictionary<string, object> dictionary = new Dictionary<string, object>();
			dictionary[GetParamName(AnalyticsParams.SpinResult)] = resultEconomy.ToString();
			dictionary[GetParamName(AnalyticsParams.PlayerHasName)] = !string.IsNullOrEmpty(LoginResponseContainer.LoginResponse.PlayerMetaData.Name);
			LogComplexEvent(eventId, false, dictionary);
		}
	}

	/// <summary>
	/// IsMultiplier is true for any multiplier above 1. Tournament points are added only for a
	/// Golden result with a positive point count.
	/// </summary>
	public static void LogSpinEnd(int multiplierUsed, int spinsCost, WheelEconomyType result, long itemAmount, int maxMultiplierAvailable, int tournamentPointsEarned = -1)
	{
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary[GetParamName(AnalyticsParams.MultiplierUsed)] = multiplierUsed;
		dictionary[GetParamName(AnalyticsParams.SpinsUsed)] = spinsCost;
		dictionary[GetParamName(AnalyticsParams.IsMultiplier)] = multiplierUsed > 1;
		dictionary[GetParamName(AnalyticsParams.Result)] = result.ToString();
		dictionary[GetParamName(AnalyticsParams.ItemAmount)] = itemAmount;
		dictionary[GetParamName(AnalyticsParams.MaxMultiplierAvailable)] = maxMultiplierAvailable;
		if (tournamentPointsEarned > 0 && result == WheelEconomyType.Golden)
		{
			dictionary[GetParamName(AnalyticsParams.TournamentPointsEarned)] = tournamentPointsEarned;
		}
		LogComplexEvent(ComplexEventType.Spin_End, false, dictionary);
	}

	public static void LogMultiplierChanged(int previousMultiplier, int multiplierUsed, int maxMultiplierAvailable)
	{
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary[GetParamName(AnalyticsParams.PreviousMultiplier)] = previousMultiplier;
		dictionary[GetParamName(AnalyticsParams.MultiplierUsed)] = multiplierUsed;
		dictionary[GetParamName(AnalyticsParams.MaxMultiplierAvailable)] = maxMultiplierAvailable;
		LogComplexEvent(ComplexEventType.Multiplier_Changed, false, dictionary);
	}

	/// <summary>
	/// The tutorial flag selects the event name; a repair is reported through IsItemFix on the same
	/// bought event. IsOnSale is added only when true.
	/// </summary>
	public static void LogBuyRepairItem(int islandLevel, IslandItemType islandItemType, int islandItemLevel, string islandItemId, bool isRepair, bool inTutorial, bool isFirstTime, long amountPaid, string itemsLevel, bool isOnSale)
	{
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary[GetParamName(AnalyticsParams.IslandItemType)] = islandItemType.ToString();
		dictionary[GetParamName(AnalyticsParams.IslandItemLevel)] = islandItemLevel;
		dictionary[GetParamName(AnalyticsParams.IslandItemId)] = islandItemId;
		dictionary[GetParamName(AnalyticsParams.IsItemFix)] = isRepair;
		dictionary[GetParamName(AnalyticsParams.IslandItemPrice)] = amountPaid;
		dictionary[GetParamName(AnalyticsParams.IslandAllItemsLevel)] = itemsLevel;
		if (isOnSale)
		{
			dictionary[GetParamName(AnalyticsParams.IsOnSale)] = isOnSale;
		}
		ComplexEventType eventType = (!inTutorial) ? ComplexEventType.Shop_Item_Bought : ComplexEventType.Tutorial_Shop_Item_Bought;
		LogComplexEvent(eventType, false, dictionary);
	}

	/// <summary>
	/// DefaultNameChanged is the inverse of savedDefaultName. The entered name is also written to
	/// the profile as name.
	/// </summary>
	public static void LogEnterName(string name, bool changedDefaultAvatar, bool skippedNameEnter, bool savedDefaultName)
	{
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary[GetParamName(AnalyticsParams.DefaultNameChanged)] = !savedDefaultName;
		dictionary[GetParamName(AnalyticsParams.DefaultNameSkipped)] = skippedNameEnter;
		dictionary[GetParamName(AnalyticsParams.AvatarName)] = JellyServiceLocator.PirateAvatarsInventory.CurrentPlayerAvatar.Id;
		LogComplexEvent(ComplexEventType.Tutorial_Enter_Name, false, dictionary);
		IAnalyticsSyncRequest request = AnalyticsSyncRequestFactory.CreateSet(PlayerData.name.ToString(), name);
		SyncAnalyticsData(request);
	}

	public static void LogBuyItemInOutOfSpinsPopup(string storeItemId)
	{
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary[GetParamName(AnalyticsParams.StoreItemId)] = storeItemId;
		LogComplexEvent(ComplexEventType.Out_Of_Spins_Popup_Buy_Item, false, dictionary);
	}

	/// <summary>
	/// Unpacks the data object into the private overload, keeping the argument order the overload
	/// expects.
	/// </summary>
	public static void LogInAppEvent(InAppEventData inAppEventData)
	{
		LogInAppEvent(inAppEventData.EventType, inAppEventData.InAppItemId, inAppEventData.InAppType, inAppEventData.PriceTier, inAppEventData.ItemAmount, inAppEventData.PurchaseTrigger, inAppEventData.PurchaseTriggerData, inAppEventData.PurchaseFailureData, inAppEventData.OldPriceTier, inAppEventData.DiscountPrecent, inAppEventData.FreeAmount, inAppEventData.InAppItemTypeAmount, inAppEventData.IsMgap);
	}

	/// <summary>
	/// Builds one in-app purchase event. Approved purchases raise the store's bought counter before
	/// anything else. The source is "ShopItem" for approvals made in MyIslandView and the current
	/// transition state otherwise. Optional price, discount, free amount and power-up fields are
	/// added only when positive. The staged power-up values are cleared after the event if this was
	/// a final outcome.
	/// </summary>
	private static void LogInAppEvent(ComplexEventType eventType, string inAppItemId, InAppType inAppType, float priceTier, long itemAmount, PurchaseTriggerType purchaseTrigger, string purchaseTriggerData = "", string data = "", float oldPriceTier = 0f, int discountPrecent = 0, int freeAmount = 0, string inAppItemTypeAmount = "", bool isMgap = false)
	{
		if (eventType == ComplexEventType.InApp_Purchase_Approved)
		{
			_totalInAppItemsBought++;
		}
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		if (eventType == ComplexEventType.InApp_Purchase_Approved && JellySingletonHolder<TransitionManager, TransitionManager>.Instance.CurrentState == TransitionManager.TransitionState.MyIslandView)
		{
			dictionary[GetParamName(AnalyticsParams.InAppItemSrc)] = "ShopItem";
		}
		else
		{
			dictionary[GetParamName(AnalyticsParams.InAppItemSrc)] = JellySingletonHolder<TransitionManager, TransitionManager>.Instance.CurrentState.ToString();
		}
		dictionary[GetParamName(AnalyticsParams.InAppItemId)] = inAppItemId;
		// Special offer bundles report a combined type/amount string in place of the separate item
		// type and amount keys.
		if (inAppType == InAppType.SpecialOfferBundle)
		{
			dictionary[GetParamName(AnalyticsParams.InAppItemTypeAmount)] = inAppItemTypeAmount;
		}
		else
		{
			dictionary[GetParamName(AnalyticsParams.InAppItemType)] = inAppType.ToString();
			dictionary[GetParamName(AnalyticsParams.InAppItemAmount)] = itemAmount;
		}
		dictionary[GetParamName(AnalyticsParams.InAppData)] = data;
		dictionary[GetParamName(AnalyticsParams.InAppItemPrice)] = priceTier;
		dictionary[GetParamName(AnalyticsParams.InAppTrigger)] = purchaseTrigger.ToString();
		dictionary[GetParamName(AnalyticsParams.InAppTriggerData)] = purchaseTriggerData;
		dictionary[GetParamName(AnalyticsParams.AvatarName)] = JellyServiceLocator.PirateAvatarsInventory.CurrentPlayerAvatar.Id;
		if (oldPriceTier > 0f)
		{
			dictionary[GetParamName(AnalyticsParams.InAppItemOldPrice)] = oldPriceTier;
		}
		if (discountPrecent > 0)
		{
			dictionary[GetParamName(AnalyticsParams.InAppDiscountPrecent)] = discountPrecent;
		}
		if (freeAmount > 0)
		{
			dictionary[GetParamName(AnalyticsParams.InAppFreeAmount)] = freeAmount;
		}
		if (_inAppMultiplier > 0f)
		{
			dictionary[GetParamName(AnalyticsParams.InAppMultiplier)] = _inAppMultiplier;
		}
		if (_inAppPUDuration > 0)
		{
			dictionary[GetParamName(AnalyticsParams.InAppPUDuration)] = _inAppPUDuration;
		}
		if (isMgap)
		{
			dictionary[GetParamName(AnalyticsParams.IsMGAP)] = true;
		}
		LogComplexEvent(eventType, false, dictionary);
		ResetInAppMultiplierAndDuration(eventType);
	}

	/// <summary>
	/// Stages the power-up's defining value for the next in-app event. The cast for each case
	/// assumes the concrete class matches Type; a mismatch throws InvalidCastException. An unknown
	/// type keeps the earlier multiplier but still recomputes the duration, which is 0 for
	/// power-ups that aren't timed.
	/// </summary>
	public static void LogInAppMultiplierAndDuration(PowerupBase powerup)
	{
		switch (powerup.Type)
		{
		case PowerupType.CashMultiplier:
			_inAppMultiplier = ((CashMultiplierPowerup)powerup).Multiplier;
			break;
		case PowerupType.SpinCap:
			_inAppMultiplier = ((SpinCapPowerup)powerup).Cap;
			break;
		case PowerupType.SpinRegeneration:
			_inAppMultiplier = ((SpinRegenerationPowerup)powerup).SpinsToAdd;
			break;
		case PowerupType.MinersSpeed:
			_inAppMultiplier = ((MinersSpeedPowerup)powerup).Multiplier;
			break;
		default:
			Debugger.Log("Not Valid PowerUp Type", Debugger.LogLevelType.Log, null);
			break;
		}
		TimedPowerup timedPowerup = powerup as TimedPowerup;
		_inAppPUDuration = ((timedPowerup != null) ? timedPowerup.DurationInSeconds : 0);
	}

	/// <summary>
	/// Clears on approved, canceled and failed outcomes, so events such as the purchase popup
	/// opening still carry the staged values to the outcome event.
	/// </summary>
	private static void ResetInAppMultiplierAndDuration(ComplexEventType eventType)
	{
		bool flag = eventType == ComplexEventType.InApp_Purchase_Approved;
		bool flag2 = eventType == ComplexEventType.InApp_Purchase_Canceled;
		bool flag3 = eventType == ComplexEventType.InApp_Purchase_Fail;
		if (flag || flag2 || flag3)
		{
			_inAppMultiplier = 0f;
			_inAppPUDuration = 0;
		}
	}

	/// <summary>
	/// Each flag is sent as the string "TRUE" when set and "NULL" when not, not as a bool.
	/// </summary>
	public static void LogFacebookStatusChangedEvent(bool didFacebookConnection, bool grantFriendsPermission, bool disconnectedFromFacebook, bool removedFriendPermission)
	{
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary[GetParamName(AnalyticsParams.DidFacebookConnection)] = ((!didFacebookConnection) ? "NULL" : "TRUE");
		dictionary[GetParamName(AnalyticsParams.GrantFriendPermissions)] = ((!grantFriendsPermission) ? "NULL" : "TRUE");
		dictionary[GetParamName(AnalyticsParams.DisconnectFromFacebook)] = ((!disconnectedFromFacebook) ? "NULL" : "TRUE");
		dictionary[GetParamName(AnalyticsParams.RemoveFriendPermissions)] = ((!removedFriendPermission) ? "NULL" : "TRUE");
		LogComplexEvent(ComplexEventType.FB_Status_Changed, false, dictionary);
	}

	/// <summary>
	/// Only the click event updates the remembered button. Permission, cancel and error events
	/// report the button from the last click, whatever fbButtonType they pass. The error id is
	/// added only when non-empty.
	/// </summary>
	public static void LogFbConnectEvent(ComplexEventType eventType, ExtraData fbButtonType, string errorData = null)
	{
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		if (eventType == ComplexEventType.FB_Connect_Button_Clicked)
		{
			_latestFbButtonType = fbButtonType;
		}
		dictionary[GetParamName(AnalyticsParams.FbButtonId)] = _latestFbButtonType.ToString();
		if (!string.IsNullOrEmpty(errorData))
		{
			dictionary[GetParamName(AnalyticsParams.ErrorId)] = errorData;
		}
		LogComplexEvent(eventType, false, dictionary);
	}

	public static void LogError(string condition, string stackTrace, LogType type)
	{
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary[GetParamName(AnalyticsParams.Condition)] = condition;
		dictionary[GetParamName(AnalyticsParams.StackTrace)] = stackTrace;
		dictionary[GetParamName(AnalyticsParams.ErrorType)] = type.ToString();
		LogComplexEvent(ComplexEventType.Other_On_Error, false, dictionary);
	}

	/// <summary>
	/// Stops the Tutorial_Started timer before reporting the end, so the timed tutorial length is
	/// closed off first.
	/// </summary>
	public static void LogTutorialEnded(long playersCash)
	{
		EndSimpleTimedEvent(SimpleEventType.Tutorial_Started);
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary[GetParamName(AnalyticsParams.CashLeft)] = playersCash;
		LogComplexEvent(ComplexEventType.Tutorial_Ended, false, dictionary);
	}

	/// <summary>
	/// Does nothing when no current avatar exists. The event id comes from ToString, which matches
	/// what GetEventName would return. The new avatar is also written to the profile as AvatarName.
	/// </summary>
	public static void LogAvatarChange(string previousPlayerAvatar, string currentPlayerAvatar)
	{
		if (Controller.PirateAvatarsInventory.CurrentPlayerAvatar == null)
		{
			return;
		}
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary[GetParamName(AnalyticsParams.PreviousAvatarName)] = previousPlayerAvatar;
		dictionary[GetParamName(AnalyticsParams.AvatarName)] = currentPlayerAvatar;
		LogComplexEvent(ComplexEventType.Avatar_Change.ToString(), false, dictionary);
		IAnalyticsSyncRequest request = AnalyticsSyncRequestFactory.CreateSet(PlayerData.AvatarName.ToString(), currentPlayerAvatar);
		SyncAnalyticsData(request);
	}

	/// <summary>
	/// IsAvatarDuplicate ends up in the event in every case. Credits gained and claimed, and the
	/// profile credit update, are added only for duplicates. Avatar name is added only for the two
	/// avatar prize types.
	/// </summary>
	public static void LogReceivedChest(RecivedChest recivedChest)
	{
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary[GetParamName(AnalyticsParams.PrizeType)] = recivedChest.PrizeType.ToString();
		dictionary[GetParamName(AnalyticsParams.PrizeAmount)] = recivedChest.PrizeAmount;
		dictionary[GetParamName(AnalyticsParams.ChestID)] = recivedChest.ChestID;
		dictionary[GetParamName(AnalyticsParams.ChestType)] = recivedChest.ChestType;
		dictionary[GetParamName(AnalyticsParams.ChestType)] = recivedChest.ChestType.ToString();
		dictionary[GetParamName(AnalyticsParams.ChestPrice)] = recivedChest.ChestPrice;
		dictionary[GetParamName(AnalyticsParams.ChestTrigger)] = recivedChest.ChestTrigger.ToString();
		if (recivedChest.PrizeType == PrizeType.Avatar || recivedChest.PrizeType == PrizeType.SpecialAvatar)
		{
			dictionary[GetParamName(AnalyticsParams.AvatarName)] = recivedChest.AvatarName;
			dictionary[GetParamName(AnalyticsParams.IsAvatarDuplicate)] = recivedChest.IsAvatarDuplicate;
		}
		dictionary[GetParamName(AnalyticsParams.IsAvatarDuplicate)] = recivedChest.IsAvatarDuplicate;
		if (recivedChest.IsAvatarDuplicate)
		{
			dictionary[GetParamName(AnalyticsParams.AvatarCreditsGained)] = recivedChest.AvatarCreditsGained;
			dictionary[GetParamName(AnalyticsParams.AvatarCreditsClaimed)] = recivedChest.AvatarCreditsClaimed;
			UpdatePirateCredits(recivedChest);
		}
		LogComplexEvent(ComplexEventType.Receive_Chest, false, dictionary);
	}

	/// <summary>
	/// Writes total plus newly gained credits; for example, 30 held and 10 gained gives
	/// PirateCredits 40.
	/// </summary>
	public static void UpdatePirateCredits(RecivedChest recivedChest)
	{
		IAnalyticsSyncRequest request = AnalyticsSyncRequestFactory.CreateSet(PlayerData.PirateCredits.ToString(), recivedChest.TotalAvatarCredits + recivedChest.AvatarCreditsGained);
		SyncAnalyticsData(request);
	}

	/// <summary>
	/// Popup and Support both map to AvatarChestToken. Buy and any unlisted origin map to
	/// AvatarChestBought.
	/// </summary>
	public static ChestTrigger GetChestTriggerFromOrigin(PirateAvatarChestOrigin origin)
	{
		switch (origin)
		{
		case PirateAvatarChestOrigin.Tutorial:
			return ChestTrigger.TutorialAvatarChest;
		case PirateAvatarChestOrigin.Popup:
			return ChestTrigger.AvatarChestToken;
		case PirateAvatarChestOrigin.Support:
			return ChestTrigger.AvatarChestToken;
		case PirateAvatarChestOrigin.PirateCredit:
			return ChestTrigger.AvatarCreditsClaimed;
		case PirateAvatarChestOrigin.Buy:
			return ChestTrigger.AvatarChestBought;
		default:
			return ChestTrigger.AvatarChestBought;
		}
	}

	public static void LogShareGame(ShareGameTrigger shareGameTrigger)
	{
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary[GetParamName(AnalyticsParams.Trigger)] = shareGameTrigger.ToString();
		LogComplexEvent(ComplexEventType.Share, false, dictionary);
	}

	/// <summary>
	/// Passes empty tournament and tutorial values and -1 score, so those optional keys are left
	/// out.
	/// </summary>
	public static void LogPopupOpened(AnalyticsPopupData analyticsPopupData)
	{
		LogPopupOpened(analyticsPopupData.PopupType, analyticsPopupData.PopupTrigger, analyticsPopupData.TriggerData, analyticsPopupData.InAppItemId, string.Empty, -1L, string.Empty, analyticsPopupData.BetMultiplierUsed);
	}

	/// <summary>
	/// Opens a popup as a timed event, which LogPopupClosed ends. Store eligibility is added for
	/// out-of-spins and out-of-cash popups, and the bet multiplier for out-of-spins only. A prize
	/// amount goes under the tournament key for TournamentPrize, under the challenge key for
	/// ChallengePrize, and is dropped for other types. Score must be positive and the timer 0 or
	/// more to be included.
	/// </summary>
	public static void LogPopupOpened(MessagePopup.PopupType popupType, PopupTrigger popupTrigger = PopupTrigger.None, int triggerData = -1, string InAppItemId = "", string tournamentPrizeAmount = "", long tournamentScore = -1L, string tutorialEndPrizeJson = "", int multiplierUsed = 1, int challengeTimer = -1)
	{
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		LogPopup(dictionary, popupType, popupTrigger, triggerData, InAppItemId);
		if (popupType == MessagePopup.PopupType.OutOfSpins || popupType == MessagePopup.PopupType.OutOfCash)
		{
			dictionary[GetParamName(AnalyticsParams.StoreEligible)] = IsStoreEligible();
		}
		if (popupType == MessagePopup.PopupType.OutOfSpins)
		{
			dictionary[GetParamName(AnalyticsParams.MultiplierUsed)] = multiplierUsed;
		}
		if (popupType == MessagePopup.PopupType.OutOfCash && popupTrigger == PopupTrigger.IslandStore && _isIslandShopItemOnSaleClicked)
		{
			dictionary[GetParamName(AnalyticsParams.IsOnSale)] = true;
		}
		if (!string.IsNullOrEmpty(tournamentPrizeAmount))
		{
			if (popupType == MessagePopup.PopupType.TournamentPrize)
			{
				dictionary[GetParamName(AnalyticsParams.TournamentPrizeTypeAmount)] = tournamentPrizeAmount;
			}
			else if (popupType == MessagePopup.PopupType.ChallengePrize)
			{
				dictionary[GetParamName(AnalyticsParams.ChallengePrizeTypeAmount)] = tournamentPrizeAmount;
			}
		}
		if (tournamentScore > 0)
		{
			dictionary[GetParamName(AnalyticsParams.TournamentScore)] = tournamentScore;
		}
		if (!tutorialEndPrizeJson.IsNullOrEmpty())
		{
			dictionary[GetParamName(AnalyticsParams.Gift_Type_Amount)] = tutorialEndPrizeJson;
		}
		if (challengeTimer >= 0)
		{
			dictionary[GetParamName(AnalyticsParams.Timer)] = challengeTimer;
		}
		LogComplexEvent(ComplexEventType.Popup_Opened, true, dictionary);
	}

	public static void SetIslandShopItemSale(bool isClickedItemOnSale)
	{
		_isIslandShopItemOnSaleClicked = isClickedItemOnSale;
	}

	/// <summary>
	/// Passes no challenge timer, so Timer is left out of the closed event.
	/// </summary>
	public static void LogPopupClosed(AnalyticsPopupData analyticsPopupData)
	{
		LogPopupClosed(analyticsPopupData.PopupType, analyticsPopupData.ActionTaken, analyticsPopupData.PopupTrigger, analyticsPopupData.TriggerData, analyticsPopupData.InAppItemId, string.Empty, -1L, string.Empty);
	}

	/// <summary>
	/// Rank is sent as a string while the other numbers stay numeric.
	/// </summary>
	public static void LogTournamentLb(string tournamentId, string leaderboardId, TournamentPopupTrigger trigger, bool isLbLocked, int tournamentRank, string playerTournamentTierName, int informationOpenedTimes)
	{
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary[GetParamName(AnalyticsParams.TournamentID)] = tournamentId;
		dictionary[GetParamName(AnalyticsParams.Trigger)] = trigger.ToString();
		dictionary[GetParamName(AnalyticsParams.IsLBLock)] = isLbLocked;
		dictionary[GetParamName(AnalyticsParams.TournamentRank)] = tournamentRank.ToString();
		dictionary[GetParamName(AnalyticsParams.TournamentTier)] = playerTournamentTierName;
		dictionary[GetParamName(AnalyticsParams.TournamentInformation)] = informationOpenedTimes;
		LogComplexEvent(ComplexEventType.TournamentLB, false, dictionary);
	}

	public static void LogChallengeClaimed()
	{
		LogSimpleEvent(SimpleEventType.Challenge_Claim, false);
	}

	/// <summary>
	/// Closes a popup and stops the Popup_Opened timer by name. A prize amount goes under
	/// TournamentPrizeTypeAmount for any popup type. The common popup fields are added after the
	/// optional ones.
	/// </summary>
	public static void LogPopupClosed(MessagePopup.PopupType popupType, ExtraData actionTaken, PopupTrigger popupTrigger = PopupTrigger.None, int triggerData = -1, string InAppItemId = "", string tournamentPrizeAmount = "", long tournamentScore = -1L, string tutorialEndPrizeJson = "", int challengeTimer = -1)
	{
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary[GetParamName(AnalyticsParams.PopupActionTaken)] = actionTaken.ToString();
		if (!string.IsNullOrEmpty(tournamentPrizeAmount))
		{
			dictionary[GetParamName(AnalyticsParams.TournamentPrizeTypeAmount)] = tournamentPrizeAmount;
		}
		if (tournamentScore > 0)
		{
			dictionary[GetParamName(AnalyticsParams.TournamentScore)] = tournamentScore;
		}
		if (!tutorialEndPrizeJson.IsNullOrEmpty())
		{
			dictionary[GetParamName(AnalyticsParams.Gift_Type_Amount)] = tutorialEndPrizeJson;
		}
		if (challengeTimer >= 0)
		{
			dictionary[GetParamName(AnalyticsParams.Timer)] = challengeTimer;
		}
		LogPopup(dictionary, popupType, popupTrigger, triggerData, InAppItemId);
		LogComplexEvent(ComplexEventType.Popup_Closed, false, dictionary);
		EndComplexTimedEvent(ComplexEventType.Popup_Opened);
	}

	public static void LogAddFriendByCodeClicked()
	{
		LogSimpleEvent(SimpleEventType.Code_Invite_Open, false);
	}

	public static void LogFriendRequestSent(string friendSecretKey)
	{
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary[GetParamName(AnalyticsParams.RemoteUserID)] = friendSecretKey;
		LogComplexEvent(ComplexEventType.FriendByCode_Sent, false, dictionary);
	}

	/// <summary>
	/// Fields shared by popup open and close: the type always, the item id when non-empty, and the
	/// trigger when not None. Trigger data is added only for Chest triggers.
	/// </summary>
	private static void LogPopup(Dictionary<string, object> parameters, MessagePopup.PopupType popupType, PopupTrigger popupTrigger, int triggerData, string inAppItemId)
	{
		parameters[GetParamName(AnalyticsParams.PopupType)] = popupType.ToString();
		if (!string.IsNullOrEmpty(inAppItemId))
		{
			parameters[GetParamName(AnalyticsParams.InAppItemId)] = inAppItemId;
		}
		if (popupTrigger != PopupTrigger.None)
		{
			parameters[GetParamName(AnalyticsParams.PopupTrigger)] = popupTrigger.ToString();
			if (popupTrigger == PopupTrigger.Chest)
			{
				parameters[GetParamName(AnalyticsParams.PopupTriggerData)] = triggerData;
			}
		}
	}

	/// <summary>
	/// The profile IslandID is the next island, one above the completed level; completing 5 sets 6.
	/// </summary>
	public static void LogMoveToNewIsland(int islandLevel)
	{
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary[GetParamName(AnalyticsParams.CompleteIslandLevel)] = islandLevel;
		LogComplexEvent(ComplexEventType.General_Move_To_New_Island, false, dictionary);
		IAnalyticsSyncRequest request = AnalyticsSyncRequestFactory.CreateSet(PlayerData.IslandID.ToString(), islandLevel + 1);
		SyncAnalyticsData(request);
	}

	public static void LogRating(int rating)
	{
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary[GetParamName(AnalyticsParams.RatingValue)] = rating;
		LogComplexEvent(ComplexEventType.Rating_User_Rated, false, dictionary);
	}

	public static void LogAttackOpenedFriends()
	{
		_attackOpenFriendsList = true;
	}

	public static void LogAttackOpenedRevenge()
	{
		_attackOpenRevengeList = true;
	}

	public static void LogPointsEarned(int points, TournamentActionDetalied challengeAction, bool isRaffle)
	{
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary[GetParamName(AnalyticsParams.Trigger)] = challengeAction.ToString();
		dictionary[GetParamName(AnalyticsParams.Type)] = ((!isRaffle) ? "Challenge" : "Raffle");
		dictionary[GetParamName(AnalyticsParams.Points)] = points;
		LogComplexEvent(ComplexEventType.PointsEarned, false, dictionary);
	}

	/// <summary>
	/// Records the source scene and trigger for LogPowerUpStoreClose. Unlike LogStoreOpen, it
	/// leaves _totalInAppItemsBought unchanged.
	/// </summary>
	public static void LogPowerUpStoreOpen(PowerUpStoreOpenTrigger trigger)
	{
		SetStoreSourceState();
		_powerUpStoreOpenTrigger = trigger;
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary[GetParamName(AnalyticsParams.StoreOpenTrigger)] = trigger.ToString();
		dictionary[GetParamName(AnalyticsParams.StoreType)] = StoreType.PowerUp.ToString();
		LogComplexEvent(ComplexEventType.Store_Open, false, dictionary);
	}

	public static void LogPowerUpStoreClose()
	{
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary[GetParamName(AnalyticsParams.SrcScene)] = _storeSourceState;
		dictionary[GetParamName(AnalyticsParams.StoreOpenTrigger)] = _powerUpStoreOpenTrigger.ToString();
		dictionary[GetParamName(AnalyticsParams.TotalInAppItemsBought)] = _totalInAppItemsBought;
		dictionary[GetParamName(AnalyticsParams.StoreType)] = StoreType.PowerUp.ToString();
		LogComplexEvent(ComplexEventType.Store_Close, false, dictionary);
		EndComplexTimedEvent(ComplexEventType.Store_Open);
	}

	/// <summary>
	/// Starting one page timer and stopping the other measures time per page as the player switches
	/// tabs.
	/// </summary>
	public static void LogStoreViewCashPage()
	{
		LogSimpleEvent(SimpleEventType.Store_View_Cash_Page, true);
		EndSimpleTimedEvent(SimpleEventType.Store_View_Spins_Page);
	}

	public static void LogStoreViewSpinsPage()
	{
		LogSimpleEvent(SimpleEventType.Store_View_Spins_Page, true);
		EndSimpleTimedEvent(SimpleEventType.Store_View_Cash_Page);
	}

	/// <summary>
	/// Reports "MyIslands" while the island map popup is active, and the current transition state
	/// name otherwise.
	/// </summary>
	private static void SetStoreSourceState()
	{
		_storeSourceState = ((!JellySingletonHolder<GUIManager, GUIManager>.Instance.IslandMapPopup.isActiveAndEnabled) ? JellySingletonHolder<TransitionManager, TransitionManager>.Instance.CurrentState.ToString() : "MyIslands");
	}

	public static int DisplayedPromoPopupsCount { get; set; }

	public static bool DailyBounsOpenPayTable { get; set; }

	public static string BrowserTypeVersion { get; set; }

	/// <summary>
	/// Starts a daily bonus visit. Earnings, the video availability flag and the video count are
	/// zeroed before the timed enter event is sent.
	/// </summary>
	public static void LogDailyBonusEnter(string trigger, bool hasFreeSpin, bool canOpenChest)
	{
		ResetDailyEarnings();
		_videoAvailable = false;
		_videosWatchedInDailyBounsSession = 0;
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary[GetParamName(AnalyticsParams.Trigger)] = trigger;
		dictionary[GetParamName(AnalyticsParams.DailyHasFreeSpin)] = hasFreeSpin;
		dictionary[GetParamName(AnalyticsParams.DailyCanOpenChest)] = canOpenChest;
		LogComplexEvent(ComplexEventType.Daily_Bonus_Enter_Scene, true, dictionary);
	}

	public static void DailyBonusVideoIsAvailable()
	{
		_videoAvailable = true;
	}

	/// <summary>
	/// Reports the visit totals, stops the enter timer and clears the chest, free-spin and
	/// pay-table flags for the next visit. The scene earnings are zeroed by the next
	/// LogDailyBonusEnter.
	/// </summary>
	public static void LogDailyBonusExit()
	{
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary[GetParamName(AnalyticsParams.DailyOpenedPayTable)] = DailyBounsOpenPayTable;
		dictionary[GetParamName(AnalyticsParams.DailyUsedFreeSpin)] = _usedFreeCoin;
		dictionary[GetParamName(AnalyticsParams.DailyOpenedChest)] = _openedChest;
		dictionary[GetParamName(AnalyticsParams.DailyBonusChestPrize)] = _dailyChestEarnings;
		dictionary[GetParamName(AnalyticsParams.DailyBonusSlotMachinePrize)] = _cashEarnedFromSlotinScene;
		dictionary[GetParamName(AnalyticsParams.CashEarnedFromSlotMachine)] = _cashEarnedFromSlotinSession;
		dictionary[GetParamName(AnalyticsParams.VideosWatched)] = _videosWatchedInDailyBounsSession;
		dictionary[GetParamName(AnalyticsParams.VideoAvailable)] = _videoAvailable;
		LogComplexEvent(ComplexEventType.Daily_Bonus_Exit_Scene, true, dictionary);
		EndComplexTimedEvent(ComplexEventType.Daily_Bonus_Enter_Scene);
		_openedChest = false;
		_usedFreeCoin = false;
		DailyBounsOpenPayTable = false;
	}

	/// <summary>
	/// Only videos with the slot-machine trigger count toward the daily bonus video total.
	/// </summary>
	private static void CheckForDailyBounusVideo(IncentiveTrigger trigger)
	{
		if (trigger == IncentiveTrigger.SlotMachine)
		{
			_videosWatchedInDailyBounsSession++;
		}
	}

	/// <summary>
	/// Every daily spin adds 1 to the profile's TotalDailySpins; a free spin also marks the visit
	/// as having used it.
	/// </summary>
	public static void LogDailySpin(ExtraData spinActionBtn, bool isFreeSpin)
	{
		if (isFreeSpin)
		{
			_usedFreeCoin = true;
		}
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary[GetParamName(AnalyticsParams.DailySpinButtonId)] = spinActionBtn.ToString();
		dictionary[GetParamName(AnalyticsParams.DailyIsFreeCoin)] = isFreeSpin;
		LogComplexEvent(ComplexEventType.Daily_Bonus_Start_Spin, false, dictionary);
		IAnalyticsSyncRequest request = AnalyticsSyncRequestFactory.CreateAdd(PlayerData.TotalDailySpins.ToString(), 1);
		SyncAnalyticsData(request);
	}

	/// <summary>
	/// Reports only the first locked-chest click; later clicks are ignored because of the flag.
	/// </summary>
	public static void LogDailyLockedChestClicked(int numberOfDaysLeft)
	{
		if (!_lockedChestClicked)
		{
			_lockedChestClicked = true;
			Dictionary<string, object> dictionary = new Dictionary<string, object>();
			dictionary[GetParamName(AnalyticsParams.DailyLockedChestNumberOfDaysLeft)] = numberOfDaysLeft;
			LogComplexEvent(ComplexEventType.Daily_Bonus_Locked_Chest_Clicked, false, dictionary);
		}
	}

	/// <summary>
	/// Marks the chest as opened for the exit event and adds 1 to the profile's TotalChestsOpened.
	/// No event is sent here.
	/// </summary>
	public static void LogDailyChestOpened(long wonAmount)
	{
		_openedChest = true;
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		IAnalyticsSyncRequest request = AnalyticsSyncRequestFactory.CreateAdd(PlayerData.TotalChestsOpened.ToString(), 1);
		SyncAnalyticsData(request);
	}

	/// <summary>
	/// Records the start time for LogAttackEnded. AttackType is "X2" while a DoubleHit power-up is
	/// active and "Regular" otherwise.
	/// </summary>
	public static void LogAttackStarted(bool wasAfterDisconnection)
	{
		_timeStartedAttack = Time.time;
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary[GetParamName(AnalyticsParams.WasAfterDisconnection)] = wasAfterDisconnection;
		string value = "Regular";
		DoubleHitPowerup powerupImmediate = JellyServiceLocator.PowerupManager.GetPowerupImmediate<DoubleHitPowerup>(PowerupType.DoubleHit);
		if (powerupImmediate != null && powerupImmediate.IsActive)
		{
			value = "X2";
		}
		dictionary[GetParamName(AnalyticsParams.AttackType)] = value;
		LogComplexEvent(ComplexEventType.Attack_Start, true, dictionary);
	}

	public static void LogPlayerAttribution(string attributionData)
	{
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary[GetParamName(AnalyticsParams.AttributionData)] = attributionData;
		LogComplexEvent(ComplexEventType.Player_Attribution, false, dictionary);
	}

	/// <summary>
	/// Duration is floored from the start time recorded by LogAttackStarted. The three browsing
	/// flags are reported and then reset so the next attack starts clean. Tournament points are
	/// added only when positive. AttackType is checked again at the end, so it reflects the
	/// power-up state at that moment.
	/// </summary>
	public static void LogAttackEnded(SimplePlayer attackedUser, AttackResult attackResult, int islandLevel, IslandItemType islandItemType, int islandItemLevel, string islandItemId, bool wasAfterDisconnection, string victimPublicId, bool isReDamaged, long cashEarned, int tournamentPoints = 0, int multiplierUsed = 1)
	{
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary[GetParamName(AnalyticsParams.AttackDuration)] = Mathf.FloorToInt(Time.time - _timeStartedAttack);
		dictionary[GetParamName(AnalyticsParams.AttackedUserStars)] = attackedUser.RankPoints;
		dictionary[GetParamName(AnalyticsParams.AttackedUserType)] = attackedUser.PlayerType.ToString();
		dictionary[GetParamName(AnalyticsParams.AttackResult)] = attackResult.ToString();
		dictionary[GetParamName(AnalyticsParams.MultiplierUsed)] = multiplierUsed;
		if (isReDamaged)
		{
			dictionary[GetParamName(AnalyticsParams.ReDamaged)] = true;
		}
		dictionary[GetParamName(AnalyticsParams.AttackIslandLevel)] = islandLevel;
		dictionary[GetParamName(AnalyticsParams.AttackItemType)] = islandItemType.ToString();
		dictionary[GetParamName(AnalyticsParams.AttackItemLevel)] = islandItemLevel;
		dictionary[GetParamName(AnalyticsParams.AttackItemId)] = islandItemId;
		dictionary[GetParamName(AnalyticsParams.WasAfterDisconnection)] = wasAfterDisconnection;
		dictionary[GetParamName(AnalyticsParams.AttackOpenFriendsList)] = _attackOpenFriendsList;
		_attackOpenFriendsList = false;
		dictionary[GetParamName(AnalyticsParams.AttackOpenRevengeList)] = _attackOpenRevengeList;
		_attackOpenRevengeList = false;
		dictionary[GetParamName(AnalyticsParams.AttackViewIsland)] = _attackViewIsland;
		_attackViewIsland = false;
		dictionary[GetParamName(AnalyticsParams.TargetID)] = victimPublicId;
		dictionary[GetParamName(AnalyticsParams.TotalCashEarned)] = cashEarned;
		if (tournamentPoints > 0)
		{
			dictionary[GetParamName(AnalyticsParams.TournamentPointsEarned)] = tournamentPoints;
		}
		PowerupBase powerupImmediate = JellyServiceLocator.PowerupManager.GetPowerupImmediate<PowerupBase>(PowerupType.DoubleHit);
		string value = "Regular";
		if (powerupImmediate != null && powerupImmediate.IsActive)
		{
			value = "X2";
		}
		dictionary[GetParamName(AnalyticsParams.AttackType)] = value;
		LogComplexEvent(ComplexEventType.Attack_End, false, dictionary);
	}

	public static void LogAttackViewIsland()
	{
		_attackViewIsland = true;
	}

	/// <summary>
	/// Records the start time for LogStealEnded and sends Steal_Start as a timed event.
	/// </summary>
	public static void LogStealStarted(bool wasAfterDisconnection)
	{
		_stealStartTime = Time.time;
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary[GetParamName(AnalyticsParams.WasAfterDisconnection)] = wasAfterDisconnection;
		LogComplexEvent(ComplexEventType.Steal_Start, true, dictionary);
	}

	/// <summary>
	/// Duration is floored from the recorded start. Tournament points are added only when positive,
	/// and UseRv only when a steal video was completed. The video flag is then cleared and the
	/// Steal_Start timer stopped.
	/// </summary>
	public static void LogStealEnded(int stealIslandId, int islandLevel, bool isCashKing, bool wasAfterDisconnection, long stealAmount, bool isFriend, string victimPublicId, long predictedAmount, int earnedTournamentPoints = 0, int multiplierUsed = 1)
	{
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary[GetParamName(AnalyticsParams.StealIslandId)] = stealIslandId;
		dictionary[GetParamName(AnalyticsParams.StealIslandLevel)] = islandLevel;
		dictionary[GetParamName(AnalyticsParams.StealFromCashKing)] = isCashKing;
		dictionary[GetParamName(AnalyticsParams.WasAfterDisconnection)] = wasAfterDisconnection;
		dictionary[GetParamName(AnalyticsParams.AmountStolen)] = stealAmount;
		dictionary[GetParamName(AnalyticsParams.StolenFromFriend)] = isFriend;
		dictionary[GetParamName(AnalyticsParams.StealDuration)] = Mathf.FloorToInt(Time.time - _stealStartTime);
		dictionary[GetParamName(AnalyticsParams.TargetID)] = victimPublicId;
		dictionary[GetParamName(AnalyticsParams.PredictedAmountStolen)] = predictedAmount;
		dictionary[GetParamName(AnalyticsParams.MultiplierUsed)] = multiplierUsed;
		if (earnedTournamentPoints > 0)
		{
			dictionary[GetParamName(AnalyticsParams.TournamentPointsEarned)] = earnedTournamentPoints;
		}
		if (_isStealRvHintUsed)
		{
			dictionary[GetParamName(AnalyticsParams.UseRv)] = true;
		}
		_isStealRvHintUsed = false;
		LogComplexEvent(ComplexEventType.Steal_End, false, dictionary);
		EndComplexTimedEvent(ComplexEventType.Steal_Start);
	}

	/// <summary>
	/// Places are added only when positive, so an unknown place of 0 or -1 is left out.
	/// </summary>
	public static void LogLeaderboardClose(int placeInGlobalLeaderboard, int placeInFriendsLeaderboard, bool seenAllLists)
	{
		Dictionary<string, object> dictionary = new Dictionary<string, object>(3);
		if (placeInGlobalLeaderboard > 0)
		{
			dictionary[GetParamName(AnalyticsParams.UserPlaceInGlobalLeaderboard)] = placeInGlobalLeaderboard;
		}
		if (placeInFriendsLeaderboard > 0)
		{
			dictionary[GetParamName(AnalyticsParams.UserPlaceInFriendsLeaderboard)] = placeInFriendsLeaderboard;
		}
		dictionary[GetParamName(AnalyticsParams.SeenAllLists)] = seenAllLists;
		LogComplexEvent(ComplexEventType.LeaderBoard_Close, false, dictionary);
	}

	public static void LogLeaderboardOpen()
	{
		LogSimpleEvent(SimpleEventType.LeaderBoard_Open, false);
	}

	/// <summary>
	/// Stored positions are zero-based and are reported plus one. With no leaderboard data the
	/// position is -1, which is reported as 0. Friends are identified by FBID and others by
	/// PublicId.
	/// </summary>
	public static void LogLeaderboardViewIsland(SimplePlayer player, int usersPlaceInLeaderboards)
	{
		int num;
		string value;
		LeaderboardData leaderboardData = JellyServiceLocator.LeaderboardDataManager.LeaderboardData;
		if (player.PlayerType == SimplePlayer.SimplePlayerType.Friend)
		{
			num = ((leaderboardData != null) ? leaderboardData.LeaderboardPosition.FriendsPosition : (-1));
			value = player.FBID.ToString();
		}
		else
		{
			num = ((leaderboardData != null) ? leaderboardData.LeaderboardPosition.GlobalPosition : (-1));
			value = player.PublicId;
		}
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary[GetParamName(AnalyticsParams.LeaderboardUserType)] = player.PlayerType.ToString();
		dictionary[GetParamName(AnalyticsParams.UserPlaceInLeaderboard)] = num + 1;
		dictionary[GetParamName(AnalyticsParams.UserStars)] = player.RankPoints;
		dictionary[GetParamName(AnalyticsParams.PlaceInLeaderboard)] = usersPlaceInLeaderboards + 1;
		dictionary[GetParamName(AnalyticsParams.RemoteUserID)] = value;
		dictionary[GetParamName(AnalyticsParams.IsMine)] = player.PlayerType == SimplePlayer.SimplePlayerType.Me;
		LogComplexEvent(ComplexEventType.LeaderBoard_View_Island, false, dictionary);
	}

	/// <summary>
	/// InviteSent is true when any invite went out while the popup was open. The counter is reset
	/// after the event.
	/// </summary>
	public static void LogInvitePopupClosed(bool invitedAll, ExtraData buttonUsedToOpenPopup, PopupTrigger popupTrigger)
	{
		Dictionary<string, object> dictionary = new Dictionary<string, object>(3);
		dictionary[GetParamName(AnalyticsParams.InviteSent)] = _totalInvitesSent > 0;
		dictionary[GetParamName(AnalyticsParams.InviteButtonId)] = buttonUsedToOpenPopup.ToString();
		dictionary[GetParamName(AnalyticsParams.NumberOfInvites)] = _totalInvitesSent;
		dictionary[GetParamName(AnalyticsParams.InvitedAll)] = invitedAll;
		if (popupTrigger != PopupTrigger.None)
		{
			dictionary[GetParamName(AnalyticsParams.PopupTrigger)] = popupTrigger.ToString();
		}
		LogComplexEvent(ComplexEventType.Invite_Close, true, dictionary);
		_totalInvitesSent = 0;
	}

	/// <summary>
	/// Only the sent event adds to the popup counter and to the profile's TotalInvitesSent. Each
	/// call sends a timed event with the count and button.
	/// </summary>
	public static void LogInviteFbAction(ComplexEventType eventType, int numberOfInvites, ExtraData buttonUsedToOpenPopup)
	{
		if (eventType == ComplexEventType.Invite_FB_Invites_Sent)
		{
			_totalInvitesSent += numberOfInvites;
			IAnalyticsSyncRequest request = AnalyticsSyncRequestFactory.CreateAdd(PlayerData.TotalInvitesSent.ToString(), numberOfInvites);
			SyncAnalyticsData(request);
		}
		Dictionary<string, object> dictionary = new Dictionary<string, object>(1);
		dictionary[GetParamName(AnalyticsParams.NumberOfInvites)] = numberOfInvites;
		dictionary[GetParamName(AnalyticsParams.InviteButtonId)] = buttonUsedToOpenPopup.ToString();
		LogComplexEvent(eventType, true, dictionary);
	}

	/// <summary>
	/// Key strings are the enum names unchanged, so renaming an AnalyticsParams member changes the
	/// key the senders receive.
	/// </summary>
	private static string GetParamName(AnalyticsParams paramId)
	{
		return paramId.ToString();
	}

	private static string GetEventName(SimpleEventType eventId)
	{
		return eventId.ToString();
	}

	private static string GetEventName(ComplexEventType eventId)
	{
		return eventId.ToString();
	}

	/// <summary>
	/// A claim counts as full only when it equals the capacity exactly; claiming 1000 of 1000 gives
	/// true and 999 gives false.
	/// </summary>
	public static void LogCashClaim(long claimAmount, long maxCapacity)
	{
		_totalClaimAmount += claimAmount;
		_totalClaims++;
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary[GetParamName(AnalyticsParams.ClaimAmount)] = claimAmount;
		dictionary[GetParamName(AnalyticsParams.CashBucketCapacity)] = maxCapacity;
		dictionary[GetParamName(AnalyticsParams.IsBucketFullAtClaim)] = claimAmount == maxCapacity;
		LogComplexEvent(ComplexEventType.Claim_Cash, false, dictionary);
	}

	public static void LogPirateBought(int islandLevel, int pirateLevel, long piratePrice, long pirateCashRate)
	{
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary[GetParamName(AnalyticsParams.PirateIslandLevel)] = islandLevel;
		dictionary[GetParamName(AnalyticsParams.PirateLevel)] = pirateLevel;
		dictionary[GetParamName(AnalyticsParams.PiratePrice)] = piratePrice;
		dictionary[GetParamName(AnalyticsParams.PirateCashRate)] = pirateCashRate;
		dictionary[GetParamName(AnalyticsParams.UserCashRate)] = CompletedIslandsDataManager.GetTotalCashRate();
		LogComplexEvent(ComplexEventType.Pirate_Bought, false, dictionary);
	}

	/// <summary>
	/// Each reward adds a key named after its type with its amount, so a later reward of the same
	/// type overwrites an earlier one.
	/// </summary>
	public static void LogIncentiveRewards(CashKingDuple[] rewardDuples, string incentiveProvider, bool isIncentiveComplete)
	{
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary[GetParamName(AnalyticsParams.PopupTrigger)] = PopupTrigger.Bottle.ToString();
		dictionary[GetParamName(AnalyticsParams.IncentiveProvider)] = incentiveProvider;
		if (isIncentiveComplete)
		{
			dictionary[GetParamName(AnalyticsParams.IncentiveComplete)] = true;
		}
		if (rewardDuples != null)
		{
			foreach (CashKingDuple cashKingDuple in rewardDuples)
			{
				dictionary[cashKingDuple.Type.ToString()] = cashKingDuple.Amount;
			}
		}
		LogComplexEvent(ComplexEventType.Incentive_End, false, dictionary);
	}

	/// <summary>
	/// A completed video counts toward the daily bonus total when it came from the slot machine,
	/// and arms UseRv for the next steal when it came from Steal. The remaining bonus count is sent
	/// as a nullable value, so it may be null.
	/// </summary>
	public static void LogIncentiveEnd(IncentiveTrigger trigger, int? chestId, string incentiveProvider, bool isIncentiveComplete, byte? remainingVideoBonuses)
	{
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary[GetParamName(AnalyticsParams.PopupTrigger)] = trigger.ToString();
		dictionary[GetParamName(AnalyticsParams.IncentiveProvider)] = incentiveProvider;
		if (chestId.HasValue)
		{
			dictionary[GetParamName(AnalyticsParams.ChestID)] = chestId.ToString();
		}
		if (isIncentiveComplete)
		{
			dictionary[GetParamName(AnalyticsParams.IncentiveComplete)] = true;
			CheckForDailyBounusVideo(trigger);
			if (trigger == IncentiveTrigger.Steal)
			{
				_isStealRvHintUsed = true;
			}
		}
		dictionary[GetParamName(AnalyticsParams.remainingVideoBonuses)] = remainingVideoBonuses;
		LogComplexEvent(ComplexEventType.Incentive_End, false, dictionary);
	}

	/// <summary>
	/// Keys come from ToString directly, which gives the same strings as GetParamName.
	/// </summary>
	public static void LogAutoSpinStart(int autoSpinId)
	{
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary[AnalyticsParams.AutoSpinID.ToString()] = autoSpinId;
		LogComplexEvent(ComplexEventType.AutoSpin_Start, false, dictionary);
	}

	public static void LogAutoSpinEnd(int autoSpinId, int totalAutoSpinUsed, bool isStopedByUser)
	{
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary[AnalyticsParams.AutoSpinID.ToString()] = autoSpinId;
		dictionary[AnalyticsParams.TotalAutoSpinUsed.ToString()] = totalAutoSpinUsed;
		dictionary[AnalyticsParams.AutoSpinStopbyUser.ToString()] = isStopedByUser;
		LogComplexEvent(ComplexEventType.AutoSpin_End, false, dictionary);
	}

	public static void LogLanguageChange(string newLanguageName)
	{
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary[AnalyticsParams.AppLanguage.ToString()] = newLanguageName;
		LogComplexEvent(ComplexEventType.Set_AppLanguage, false, dictionary);
	}

	public static void LogOutOfSpinsFlowStart(FunnelTrigger trigger)
	{
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary[GetParamName(AnalyticsParams.Trigger)] = trigger.ToString();
		LogComplexEvent(ComplexEventType.Out_Of_Spins_Flow_Start, false, dictionary);
	}

	/// <summary>
	/// Stays in SuperProperties until overwritten, so every later event carries the last sale
	/// index.
	/// </summary>
	public static void SetIslandShopItemSaleIndex(int saleItemIndex)
	{
		SuperProperties[AnalyticsParams.SaleItemID.ToString()] = saleItemIndex;
	}

	public static void SetIslandShopItemSaleTimer(int remainingSeconds)
	{
		SuperProperties[AnalyticsParams.SaleItemTimerLeft.ToString()] = remainingSeconds;
	}

	/// <summary>
	/// Any value of 0 or more is included in the session end event; the -1 default keeps it out.
	/// </summary>
	public static void SetExpectedCashSpentInSale(long expectedCashSpentInSale)
	{
		_expectedCashSpentInSale = expectedCashSpentInSale;
	}

	public static void LogOfferwallOpen(string trigger)
	{
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary[GetParamName(AnalyticsParams.Trigger)] = trigger;
		LogComplexEvent(ComplexEventType.OfferWall_Start, false, dictionary);
	}

	/// <summary>
	/// Resolves the client from the service locator on each access rather than caching it.
	/// </summary>
	private static CKMClient CkmClient
	{
		get
		{
			return Controller.CkmClient;
		}
	}

	private static IIncentiveManager IncentiveManager
	{
		get
		{
			return JellyServiceLocator.IncentiveManager;
		}
	}

	private static IPirateKingsShop Shop
	{
		get
		{
			return Controller.PirateKingsShop;
		}
	}

	public static void LogMatiesInviteScreenOpen(InviteMatiesSource source)
	{
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary[GetParamName(AnalyticsParams.MatiesSrc)] = source.ToString();
		LogComplexEvent(ComplexEventType.Maties_Send_Screen_Open, false, dictionary);
	}

	public static void LogShareMyCodeClicked(string linkId, ShareMyCodeButtonType buttonType)
	{
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary[GetParamName(AnalyticsParams.LinkID)] = linkId;
		dictionary[GetParamName(AnalyticsParams.ButtonID)] = buttonType.ToString();
		LogComplexEvent(ComplexEventType.ShareMyCode_Clicked, false, dictionary);
	}

	public static void LogMyMatiesScreenOpen(string source, string screenState, int totalMaties)
	{
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary[GetParamName(AnalyticsParams.MatiesSrc)] = source;
		dictionary[GetParamName(AnalyticsParams.ScreenState)] = screenState;
		dictionary[GetParamName(AnalyticsParams.TotalMaties)] = totalMaties;
		LogComplexEvent(ComplexEventType.MyMaties_Screen_Open, false, dictionary);
	}

	public static void LogMatiesRequestsCount(int newRequestsCount, int pendingRequests)
	{
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary[GetParamName(AnalyticsParams.NewRequests)] = newRequestsCount;
		dictionary[GetParamName(AnalyticsParams.PendingRequests)] = pendingRequests;
		LogComplexEvent(ComplexEventType.Maties_Requests, false, dictionary);
	}

	/// <summary>
	/// Sends whatever key the caller stored beforehand, null if none was stored, then clears it so
	/// it is not sent again.
	/// </summary>
	public static void LogMatiesApproved()
	{
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary[GetParamName(AnalyticsParams.RemoteUserID)] = ApprovedMatieSecretKey;
		LogComplexEvent(ComplexEventType.Maties_Approved, false, dictionary);
		ApprovedMatieSecretKey = null;
	}

	public static void LogMatiesDeclined()
	{
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary[GetParamName(AnalyticsParams.RemoteUserID)] = DeclinedMatieSecretKey;
		LogComplexEvent(ComplexEventType.Maties_Declined, false, dictionary);
		DeclinedMatieSecretKey = null;
	}

	public static void LogMateyRemoved()
	{
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary[GetParamName(AnalyticsParams.RemoteUserID)] = RemovedMatieSecretkey;
		LogComplexEvent(ComplexEventType.Maties_Remove, false, dictionary);
		RemovedMatieSecretkey = null;
	}

	public static void LogMyMatiesClosed(int totalNumOfMaties)
	{
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary[GetParamName(AnalyticsParams.TotalMaties)] = totalNumOfMaties;
		LogComplexEvent(ComplexEventType.MyMaties_Screen_Close, false, dictionary);
	}

	/// <summary>
	/// Set by SetGiftsSendableIds and sent with the gift screen open and close events.
	/// </summary>
	public static string[] SendableIds { get; private set; }

	public static GiftOpenTriggerType GiftOpenTrigger { get; set; }

	public static GiftSendScreenState GiftSendScreenState { get; set; }

	public static int NumberOfGiftableFriends { get; set; }

	public static int NumberOfFriends { get; set; }

	public static int NumberOfNewGifts { get; set; }

	public static bool GiftingSentAll { get; set; }

	public static int NumberofGiftsSent { get; set; }

	/// <summary>
	/// A new close-data object is created on each open, so the totals reported at close cover this
	/// visit only.
	/// </summary>
	public static void LogGiftScreenOpen()
	{
		_giftScreenCloseData = new GiftScreenCloseData();
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary[GetParamName(AnalyticsParams.GiftOpenTrigger)] = GiftOpenTrigger.ToString();
		dictionary[GetParamName(AnalyticsParams.Sendable_IDs)] = SendableIds;
		dictionary[GetParamName(AnalyticsParams.Gift_New)] = NumberOfNewGifts;
		LogComplexEvent(ComplexEventType.Gift_Screen_Open, false, dictionary);
	}

	public static void LogGiftSendScreenOpen(string selectedGiftBoxId)
	{
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary[GetParamName(AnalyticsParams.Sendable_ID)] = selectedGiftBoxId;
		dictionary[GetParamName(AnalyticsParams.Screen_State)] = GiftSendScreenState.ToString();
		dictionary[GetParamName(AnalyticsParams.GiftableFriends)] = NumberOfGiftableFriends;
		TraceLogSendScreenOpen();
		LogComplexEvent(ComplexEventType.Gift_Send_Screen_Open, false, dictionary);
	}

	public static void LogShieldSendScreenClosed(string receiverFacebookId, bool searchUsed, string screenState)
	{
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary[GetParamName(AnalyticsParams.RecieverPublicID)] = receiverFacebookId;
		if (searchUsed)
		{
			dictionary[GetParamName(AnalyticsParams.Search)] = true;
		}
		dictionary[GetParamName(AnalyticsParams.Screen_State)] = screenState;
		LogComplexEvent(ComplexEventType.Shield_Send_Screen_Closed, false, dictionary);
	}

	public static void LogShieldScreenClosed(ShieldActionType type)
	{
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary[GetParamName(AnalyticsParams.ShieldActionType)] = type.ToString();
		LogComplexEvent(ComplexEventType.Shield_Screen_Closed, false, dictionary);
	}

	/// <summary>
	/// Writes the friend counts to the trace log alongside the analytics event.
	/// </summary>
	private static void TraceLogSendScreenOpen()
	{
		string message = string.Format("Gifting Send Screen Open, Number of Friends: {0}, Number of Giftable Friends: {1}", NumberOfFriends, NumberOfGiftableFriends);
		JellyServiceLocator.TraceLogManager.WriteEntry(message);
	}

	/// <summary>
	/// Counts friends not yet sent a gift. A null list counts as 0 giftable friends.
	/// </summary>
	public static void SetNumOfGiftableFriends(IList<GiftFriend> friends)
	{
		if (friends == null)
		{
			NumberOfGiftableFriends = 0;
			return;
		}
		int num = 0;
		foreach (GiftFriend friend in friends)
		{
			if (!friend.IsAlreadySentTo)
			{
				num++;
			}
		}
		NumberOfGiftableFriends = num;
	}

	/// <summary>
	/// Updates the visit totals through _giftScreenCloseData, which LogGiftScreenOpen must have
	/// created.
	/// </summary>
	public static void LogGiftsSent(SendGiftBoxResponse sendGiftBoxResponse, string giftId)
	{
		_giftScreenCloseData.UpdateNumberOfFriendsSentGift(NumberofGiftsSent);
		_giftScreenCloseData.UPdateNumberOfUniqueGiftsSent(giftId);
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary[GetParamName(AnalyticsParams.sendableID)] = giftId;
		dictionary[GetParamName(AnalyticsParams.Number_Gifts_Sent)] = NumberofGiftsSent;
		dictionary[GetParamName(AnalyticsParams.Sent_All)] = GiftingSentAll;
		TraceLogGiftSent();
		LogComplexEvent(ComplexEventType.Gifts_Sent, false, dictionary);
	}

	private static void TraceLogGiftSent()
	{
		string message = string.Format("Gift Sent, Number of Friends gift was sent to: {0}, was sent to all: {1}", NumberofGiftsSent, GiftingSentAll);
		JellyServiceLocator.TraceLogManager.WriteEntry(message);
	}

	public static void LogGiftClaimed(string giftId, List<ValuablesAmountData> valuablesAmountData, string userPublicId, bool isTournament = false)
	{
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary[GetParamName(AnalyticsParams.GiftID)] = giftId;
		Dictionary<string, int> giftsTypeAndAmounts = GetGiftsTypeAndAmounts(valuablesAmountData);
		dictionary[GetParamName(AnalyticsParams.Gift_Type_Amount)] = giftsTypeAndAmounts;
		dictionary[GetParamName(AnalyticsParams.Sender_Public_ID)] = userPublicId;
		dictionary[GetParamName(AnalyticsParams.IsTournament)] = isTournament;
		TraceLogGiftClaimed(giftsTypeAndAmounts);
		LogComplexEvent(ComplexEventType.Gift_Claimed, false, dictionary);
	}

	private static void TraceLogGiftClaimed(Dictionary<string, int> giftsTypesAndAmounts)
	{
		string message = string.Format("Gift claimed: {0}", giftsTypesAndAmounts);
		JellyServiceLocator.TraceLogManager.WriteEntry(message);
	}

	/// <summary>
	/// Maps each valuable type name to its amount and adds each to the visit totals. Add throws if
	/// two entries share a type. A null list throws when enumerated.
	/// </summary>
	private static Dictionary<string, int> GetGiftsTypeAndAmounts(List<ValuablesAmountData> valuablesAmountData)
	{
		Dictionary<string, int> dictionary = new Dictionary<string, int>();
		foreach (ValuablesAmountData valuablesAmountDatum in valuablesAmountData)
		{
			dictionary.Add(valuablesAmountDatum.Valuable.ToString(), valuablesAmountDatum.Amount);
			_giftScreenCloseData.GiftClaimed(valuablesAmountDatum);
		}
		return dictionary;
	}

	/// <summary>
	/// Totals equal to 0 are left out, so the close event carries only the counts that changed
	/// during the visit.
	/// </summary>
	public static void LogGiftScreenClose()
	{
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary[GetParamName(AnalyticsParams.Sendable_IDs)] = SendableIds;
		LogGiftScreenCloseParameterAdder(AnalyticsParams.Total_Claimed_Gifts, _giftScreenCloseData.NumberOfClaimedGifts, dictionary);
		LogGiftScreenCloseParameterAdder(AnalyticsParams.Total_Sent_Gifts, _giftScreenCloseData.NumberOfUniqueGiftsSent, dictionary);
		LogGiftScreenCloseParameterAdder(AnalyticsParams.Total_Friend_Sent, _giftScreenCloseData.NumberOfFriendsSentGift, dictionary);
		LogGiftScreenCloseParameterAdder(AnalyticsParams.Gift_Total_spins_claimed, _giftScreenCloseData.NumberOfSpinsClaimed, dictionary);
		LogGiftScreenCloseParameterAdder(AnalyticsParams.Gift_Total_cash_claimed, _giftScreenCloseData.NumberOfCashClaimed, dictionary);
		LogGiftScreenCloseParameterAdder(AnalyticsParams.Gift_Total_shields_claimed, _giftScreenCloseData.NumberOfShieldsClaimed, dictionary);
		LogGiftScreenCloseParameterAdder(AnalyticsParams.Gift_Total_coins_claimed, _giftScreenCloseData.NumberOfCoinsClaimed, dictionary);
		LogComplexEvent(ComplexEventType.Gift_Screen_Close, false, dictionary);
	}

	private static void LogGiftScreenCloseParameterAdder(AnalyticsParams analyticsParams, int value, Dictionary<string, object> parameters)
	{
		if (value != 0)
		{
			parameters[GetParamName(analyticsParams)] = value;
		}
	}

	/// <summary>
	/// Copies the box ids in list order into SendableIds, replacing the previous array.
	/// </summary>
	public static void SetGiftsSendableIds(List<GiftBoxData> giftBoxs)
	{
		List<string> list = new List<string>();
		foreach (GiftBoxData giftBox in giftBoxs)
		{
			list.Add(giftBox.Id);
		}
		SendableIds = list.ToArray();
	}

	private static void GiftingSuperProperties()
	{
		LoginResponse loginResponse = LoginResponseContainer.LoginResponse;
		bool flag = loginResponse != null && loginResponse.Variables != null && loginResponse.Variables.gifting_enabled;
		if (!flag)
		{
			return;
		}
	}

	/// <summary>
	/// Gifts with Status 0 count as new; the count replaces the previous value.
	/// </summary>
	public static void CountNumberOfNewGifts(List<GiftData> gifts)
	{
		int num = 0;
		foreach (GiftData gift in gifts)
		{
			if (gift.Status == 0)
			{
				num++;
			}
		}
		NumberOfNewGifts = num;
	}

	/// <summary>
	/// Records the start time that LogMiniGameEnd subtracts.
	/// </summary>
	public static void LogMiniGameStart(AnalyticsMinGameType type, AnalyticsMinGameName name)
	{
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		_miniGameStartTime = Time.time;
		dictionary[GetParamName(AnalyticsParams.Type)] = type.ToString();
		dictionary[GetParamName(AnalyticsParams.Name)] = name.ToString();
		LogComplexEvent(ComplexEventType.MiniGame_Start, false, dictionary);
	}

	/// <summary>
	/// Duration is sent as unrounded float seconds. Fails, Success and MultiplierUsed are left out
	/// when -1, and PrizeNotReceived when null.
	/// </summary>
	public static void LogMiniGameEnd(MiniGameEndData data)
	{
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary[GetParamName(AnalyticsParams.Type)] = data.Type.ToString();
		dictionary[GetParamName(AnalyticsParams.Name)] = data.Name.ToString();
		dictionary[GetParamName(AnalyticsParams.Prize)] = data.Prize;
		dictionary[GetParamName(AnalyticsParams.Duration)] = Time.time - _miniGameStartTime;
		dictionary[GetParamName(AnalyticsParams.TotalOptions)] = data.TotalOptions;
		if (data.Fails != -1)
		{
			dictionary[GetParamName(AnalyticsParams.Fails)] = data.Fails;
		}
		if (data.Success != -1)
		{
			dictionary[GetParamName(AnalyticsParams.Success)] = data.Success;
		}
		if (data.MultiplierUsed != -1)
		{
			dictionary[GetParamName(AnalyticsParams.MultiplierUsed)] = data.MultiplierUsed;
		}
		if (data.PrizeNotReceived != null)
		{
			dictionary[GetParamName(AnalyticsParams.PrizeNotReceived)] = data.PrizeNotReceived;
		}
		LogComplexEvent(ComplexEventType.MiniGame_End, false, dictionary);
	}

	public static void LogCharacterEnter(AnalyticsMinGameType type, AnalyticsMinGameCharacterType characterType)
	{
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary[GetParamName(AnalyticsParams.Type)] = type.ToString();
		dictionary[GetParamName(AnalyticsParams.CharacterType)] = characterType.ToString();
		LogComplexEvent(ComplexEventType.Character_Enter, false, dictionary);
	}

	/// <summary>
	/// Starts a regular store visit. The purchase counter is zeroed, the open data is kept for
	/// LogStoreClose, and the source scene is recorded. Special offer fields are added only when
	/// non-empty.
	/// </summary>
	public static void LogStoreOpen(PremiumStoreAnalytics analyticsData = null)
	{
		_premiumStoreAnalyticsData = analyticsData;
		_totalInAppItemsBought = 0;
		SetStoreSourceState();
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		if (analyticsData != null)
		{
			dictionary[GetParamName(AnalyticsParams.StoreOpenTrigger)] = analyticsData.OpeningTrigger.ToString();
			if (!string.IsNullOrEmpty(analyticsData.SpecialOfferId))
			{
				dictionary[GetParamName(AnalyticsParams.SpecialOfferID)] = analyticsData.SpecialOfferId;
			}
			if (!string.IsNullOrEmpty(analyticsData.SpecialOfferTimer))
			{
				dictionary[GetParamName(AnalyticsParams.SpecialOfferTimer)] = analyticsData.SpecialOfferTimer;
			}
		}
		dictionary[GetParamName(AnalyticsParams.StoreEligible)] = IsStoreEligible();
		dictionary[GetParamName(AnalyticsParams.SrcScene)] = _storeSourceState;
		dictionary[GetParamName(AnalyticsParams.StoreType)] = StoreType.Regular.ToString();
		List<string> mgapShopItems = GetMgapShopItems();
		if (mgapShopItems != null)
		{
			dictionary[GetParamName(AnalyticsParams.MGAPAvailable)] = mgapShopItems;
		}
		LogComplexEvent(ComplexEventType.Store_Open, false, dictionary);
	}

	/// <summary>
	/// Reports the trigger and extra data kept from LogStoreOpen when present, plus purchases and
	/// source scene. It then stops the Store_Open timer.
	/// </summary>
	public static void LogStoreClose()
	{
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		if (_premiumStoreAnalyticsData != null)
		{
			dictionary[GetParamName(AnalyticsParams.StoreOpenTrigger)] = _premiumStoreAnalyticsData.OpeningTrigger.ToString();
		}
		if (_premiumStoreAnalyticsData != null && _premiumStoreAnalyticsData.ExtraData != null)
		{
			dictionary[GetParamName(AnalyticsParams.StoreTriggerData)] = _premiumStoreAnalyticsData.ExtraData;
		}
		dictionary[GetParamName(AnalyticsParams.TotalInAppItemsBought)] = _totalInAppItemsBought;
		dictionary[GetParamName(AnalyticsParams.SrcScene)] = _storeSourceState;
		LogComplexEvent(ComplexEventType.Store_Close, false, dictionary);
		EndComplexTimedEvent(ComplexEventType.Store_Open);
	}

	/// <summary>
	/// Rebuilds the quest map used by this event and by the session end event. Keys are the quest
	/// type names; they are unique because they come from the dictionary's own keys.
	/// </summary>
	public static void LogQuestInSession(IDictionary<PirateQuestType, PirateQuest> quests)
	{
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		_allQuests = new Dictionary<string, object>();
		foreach (KeyValuePair<PirateQuestType, PirateQuest> quest in quests)
		{
			_allQuests.Add(quest.Key.ToString(), quest.Value.QuestId);
		}
		dictionary[GetParamName(AnalyticsParams.AllQuests)] = _allQuests;
		LogComplexEvent(ComplexEventType.Quest_In_Session, false, dictionary);
	}

	public static void LogQuestClaimed(string questId, RewardType questRewardType, long questRewardAmount)
	{
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary[GetParamName(AnalyticsParams.QuestID)] = questId;
		dictionary[GetParamName(AnalyticsParams.QuestRewardType)] = questRewardType.ToString();
		dictionary[GetParamName(AnalyticsParams.QuestRewardAmount)] = questRewardAmount;
		LogComplexEvent(ComplexEventType.Quest_Claim, false, dictionary);
	}

	public static void LogQuestSkiped(string questId)
	{
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary[GetParamName(AnalyticsParams.QuestID)] = questId;
		LogComplexEvent(ComplexEventType.Quest_Skip, false, dictionary);
	}

	public static void LogQuestFinished(string questId)
	{
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary[GetParamName(AnalyticsParams.QuestID)] = questId;
		LogComplexEvent(ComplexEventType.Quest_Finish, false, dictionary);
	}

	/// <summary>
	/// LogQuestMenuOpen and LogQuestClaimMenu send simple events with no parameters and no timing.
	/// </summary>
	public static void LogQuestMenuOpen()
	{
		LogSimpleEvent(SimpleEventType.Quest_Menu_Open, false);
	}

	public static void LogQuestClaimMenu()
	{
		LogSimpleEvent(SimpleEventType.Quest_Menu_Claim, false);
	}
}
