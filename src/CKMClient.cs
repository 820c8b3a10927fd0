/*
 * Sends each game server call: every public method builds a request carrying the player's secret
 * key, session token and business token, and passes it with a server function name to Call. Call
 * serializes the request to UTF-8 JSON and starts the ServerCommunicator's coroutine on the
 * CoroutineService. Each response goes to UpdateFromResponse, which keeps the latest player and
 * island images and raises OnServerResponse, and to the caller's callback. Initialize must run
 * after the injected properties are set. Login must succeed before other calls, since only it
 * fills the key and session token they send. Dispose unhooks the communicator events that
 * Initialize hooked.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Assets.Scripts.Web_Service;
using Assets.Scripts.Web_Service.ServerObjects.Requests;
using Assets.Scripts.Web_Service.ServerObjects.Responses;
using JellyTools;
using JellyTools.Extensions;
using PirateKings.Assets.Scripts.Framework.Services.Billing.PurchaseVerifier;
using PirateKings.Assets.Scripts.Web_Service.ServerObjects.Requests;
using PirateKings.Assets.Scripts.Web_Service.ServerObjects.Responses;
using PirateKings.Framework.Services;
using PirateKings.Web_Service.ServerObjects.Requests;
using RSG;
using UnityEngine;
using Web_Service.ServerObjects.DataObjects;
using Web_Service.ServerObjects.Requests;
using Web_Service.ServerObjects.Responses;

/// <summary>
/// The Pirate Kings game server API: builds the request of each call, sends it through the
/// ServerCommunicator and hands the parsed response to the caller. Keeps the latest player
/// and island images the server sent, and the identity of the logged in player.
/// </summary>
public class CKMClient : IDisposable
{
    #region Function names

    /// <summary>
    /// Each function name is passed as Call's first argument. GOOGLE_PURCHASE is the function used
    /// for purchases on every platform other than iPhone.
    /// </summary>
    private const string LOGIN = "Login";
    private const string GET_AVAILABLE_PIRATE_AVATARS_LIST = "GetAvailablePirateAvatarsList";
    private const string GET_PROMO_POPUPS_LIST = "GetPromoPopupsList";
    private const string GET_POWERUPS = "GetPowerups";
    private const string GET_LANGUAGE = "GetLanguage";
    private const string SET_LANGUAGE = "SetLanguage";
    private const string CHANGE_NAME = "ChangeName";
    private const string GET_FRIENDS = "GetFriends";
    private const string GET_FRIEND_REQUESTS = "GetFriendRequests";
    private const string APPROVE_FRIEND = "ApproveFriend";
    private const string DECLINE_FRIEND = "DeclineFriend";
    private const string REMOVE_FRIEND = "RemoveFriend";
    private const string SEND_FRIEND_INVITE = "SendFriendInvite";
    private const string GET_PLAYER_BY_CODE = "GetPlayerByCode";
    private const string GET_PLAYER_SHARE_LINK = "GetPlayerShareLink";
    private const string GET_LEADERBOARD = "GetLeaderboard";
    private const string GET_GIFT_DATA = "GetGiftData";
    private const string GET_GIFTS = "GetGifts";
    private const string CLAIM_GIFT = "ClaimGift";
    private const string SEND_FOURTH_SHIELD = "SendFourthShield";
    private const string SEND_GIFT_BOX = "SendGiftBox";
    private const string GET_CHALLENGES = "GetChallenges";
    private const string GET_CHALLENGE = "GetChallenge";
    private const string CLAIM_CHALLENGE = "ClaimChallenge";
    private const string GET_TOURNAMENTS = "GetTournaments";
    private const string CLAIM_TOURNAMENT = "ClaimTournament";
    private const string GET_TOURNAMENT_LEADERBOARD = "GetTournamentLeaderboard";
    private const string OPEN_CHEST = "OpenChest";
    private const string SLOT_SPIN = "SlotSpin";
    private const string COMPLETE_ISLAND = "CompleteIsland";
    private const string BUILD_ITEM = "BuildItem";
    private const string REPAIR_ITEM = "RepairItem";
    private const string ATTACK_RANDOM = "AttackRandom";
    private const string ATTACK_FRIEND = "AttackFriend";
    private const string ATTACK_REVENGE = "AttackRevenge";
    private const string CLAIM_MINI_GAME_PICK_UNTIL_FAIL = "ClaimMiniGamePickUntilFail";
    private const string GET_AND_CLAIM_MINI_GAME_AFTER_PURCHASE = "GetAndClaimMiniGameAfterPurchase";
    private const string GOOGLE_PURCHASE = "Purchase";
    private const string APP_STORE_PURCHASE = "AppStorePurchase";
    private const string SPIN_WHEEL = "SpinWheel";
    private const string VIDEO_BONUS_CLAIM = "VideoBonusClaim";
    private const string STEAL = "Steal";

    #endregion

    #region Members

    // Base address of the game server for this session
    private string _serverAddress;

    // Identity of the logged in player, sent with every call
    private string _secretKey;
    /// <summary>
    /// Both stay null until a Login response is valid and not a connection failure, so a request
    /// built before then sends null for them.
    /// </summary>
    private string _sessionToken;
    /// <summary>
    /// Login sets this from its argument whether or not the login succeeds.
    /// </summary>
    private string _businessToken;

    // The game version the player logged in with
    private int _gameVersion;

    #endregion

    #region Events

    /// <summary>
    /// Raised by UpdateFromResponse for each response that is not a connection failure, after the
    /// images are updated.
    /// </summary>
    public event Action<BaseServerResponse> OnServerResponse;
    /// <summary>
    /// These two events only relay the communicator's events of the same name, which Initialize
    /// hooks.
    /// </summary>
    public event Action OnCompleteConnectionFailure;
    public event Action OnOutOfSync;
    /// <summary>
    /// Raised by UpdateServerAddress only when the address actually changes.
    /// </summary>
    public event Action OnServerChange;

    #endregion

    #region Properties

    /// <summary>
    /// Initialize and every call dereference this, so it must be injected before Initialize runs.
    /// </summary>
    [Inject]
    public ServerCommunicator Communicator { get; set; }

    [Inject]
    public ICoroutineService CoroutineService { get; set; }

    // The latest state of the player received from the server
    public Player LatestPlayerImage { get; private set; }

    // The latest state of the player's island received from the server
    public PlayerIsland LatestPlayerIslandImage { get; private set; }

    #endregion

    #region Init

    public void Initialize()
    {
        // Starting from the configured address means a later Login raises OnServerChange only if
        // the prelogin override moves the session elsewhere.
        _serverAddress = JellyServiceLocator.GameConfig.PirateKingsServerAddress;

        Communicator.OnCompleteConnectionFailure += CommunicatorCompleteConnectionFailure;
        Communicator.OnOutOfSync += CommunicatorOutOfSync;
    }

    public void Dispose()
    {
        // Guards a Dispose that runs before injection. In that case Initialize could not have
        // hooked anything, so there is nothing to unhook.
        if (Communicator != null)
        {
            Communicator.OnCompleteConnectionFailure -= CommunicatorCompleteConnectionFailure;
            Communicator.OnOutOfSync -= CommunicatorOutOfSync;
        }
    }

    #endregion

    #region Login

    public void Login(string udid, string gcId, string deviceToken, string facebookId, string fbName, string email, string language,
                      string[] friendsIds, string gameVersion, string businessToken, Action<LoginResponse> callback)
    {
        // Runs before the request is built, so the login itself goes to the address the prelogin
        // data picks.
        UpdateServerAddress();

        int version;
        // The parse result is ignored. An unparsable version such as "abc" leaves 0, which is then
        // stored and sent.
        int.TryParse(gameVersion, out version);

        // The business token and version are kept even if this login fails, so later calls send
        // them with whatever key and session the last valid login left.
        _businessToken = businessToken;
        _gameVersion = version;

        var request = new LoginRequest(udid, gcId, facebookId, deviceToken, fbName, version, GetPlatform(), friendsIds, email, language, businessToken, null);

        Call<LoginResponse>(LOGIN, request, response =>
        {
            // On a failed or invalid response the previous key and session token are left in
            // place.
            if (!response.IsConnectionFailure && response.IsValid)
            {
                _secretKey = response.Key;
                _sessionToken = response.SessionToken;
            }

            // The caller receives the response after the credentials are stored, so calls made
            // from this callback already carry the new key and session.
            callback.SafeInvoke(response);
        });
    }

    #endregion

    #region Player data

    public void GetAvailablePirateAvatarsList(Action<GetAvailablePirateAvatarsListResponse> callback)
    {
        Call(GET_AVAILABLE_PIRATE_AVATARS_LIST, new GetAvailablePirateAvatarsListRequest(_secretKey, _sessionToken, _businessToken), callback);
    }

    public void GetPromoPopupsList(int daysSinceLastLogin, int gameVersion, Action<GetPromoPopupsResponse> callback)
    {
        var request = new GetPromoPopupsListRequest(daysSinceLastLogin, gameVersion, GetPlatform(), _secretKey, _sessionToken, _businessToken);
        Call(GET_PROMO_POPUPS_LIST, request, callback);
    }

    public void GetPowerups(Action<PowerupsDataResponse> callback)
    {
        Call(GET_POWERUPS, new PowerupsDataRequest(_secretKey, _sessionToken, _businessToken), callback);
    }

    public void GetLanguage(Action<GetLanguageResponse> callback)
    {
        Call(GET_LANGUAGE, new GetLanguageRequest(_secretKey, _sessionToken, _businessToken), callback);
    }

    public void SetLanguage(string language, Action<SetLanguageResponse> callback)
    {
        Call(SET_LANGUAGE, new SetLanguageRequest(language, _secretKey, _sessionToken, _businessToken), callback);
    }

    #endregion

    #region Friends and leaderboard

    /// <summary>
    /// Sets the player's pirate name and his avatar (the first-avatar choice).
    /// </summary>
    public void ChangeName(string newName, string newAvatar, Action<EnterNameResponse> callback)
    {
        Call(CHANGE_NAME, new ChangeNameRequest(_secretKey, _sessionToken, _businessToken, newName, newAvatar), callback);
    }

    public void GetFriends(long lastTimeStamp, Action<GetFriendsResponse> callback)
    {
        Call(GET_FRIENDS, new GetFriendsRequest(_secretKey, _sessionToken, _businessToken, lastTimeStamp), callback);
    }

    /// <summary>
    /// Sends only the player's identity in a plain BasePlayerRequest.
    /// </summary>
    public void GetFriendRequests(Action<PirateKings.Web_Service.ServerObjects.Responses.GetFriendRequestsResponse> callback)
    {
        Call(GET_FRIEND_REQUESTS, new BasePlayerRequest(_secretKey, _sessionToken, _businessToken), callback);
    }

    public void ApproveFriend(string friendSecretKey, Action<ApproveFriendResponse> callback)
    {
        Call(APPROVE_FRIEND, new AprovedFriendRequest(_secretKey, _sessionToken, _businessToken, friendSecretKey), callback);
    }

    public void DeclineFriend(string friendSecretKey, Action<DeclineFriendResponse> callback)
    {
        Call(DECLINE_FRIEND, new DeclineFriendRequest(_secretKey, _sessionToken, _businessToken, friendSecretKey), callback);
    }

    public void RemoveFriend(string friendSecretKey, Action<BaseServerResponse> callback)
    {
        Call(REMOVE_FRIEND, new RemovePlayerRequest(_secretKey, _sessionToken, _businessToken, friendSecretKey), callback);
    }

    public void SendFriendInvite(string inviteeSecretKey, Action<BaseServerResponse> callback)
    {
        Call(SEND_FRIEND_INVITE, new SendFriendInviteRequest(_secretKey, _sessionToken, _businessToken, inviteeSecretKey), callback);
    }

    public void GetPlayerByCode(string code, Action<GetPlayerByCodeResponse> callback)
    {
        Call(GET_PLAYER_BY_CODE, new GetPlayerByCodeRequest(_secretKey, _sessionToken, _businessToken, code), callback);
    }

    public void GetPlayerShareLink(GetPlayerShareLinkRequest.ShareLinkType linkType, Action<GetPlayerShareLinkResponse> callback)
    {
        Call(GET_PLAYER_SHARE_LINK, new GetPlayerShareLinkRequest(_secretKey, _sessionToken, _businessToken, linkType), callback);
    }

    /// <summary>
    /// A null friendsFbIds is passed into the request as it is.
    /// </summary>
    public void GetLeaderboardData(Action<LeaderboardData> callback, string[] friendsFbIds = null)
    {
        Call(GET_LEADERBOARD, new FriendsListRequest(_secretKey, _sessionToken, _businessToken, friendsFbIds), callback);
    }

    #endregion

    #region Gifting

    public void GetGiftData(Action<GetGiftDataResponse> callback)
    {
        Call(GET_GIFT_DATA, new GetGiftDataRequest(_secretKey, _sessionToken, _businessToken), callback);
    }

    public void GetGifts(Action<GetGiftsResponse> callback)
    {
        Call(GET_GIFTS, new GetGiftsRequest(_secretKey, _sessionToken, _businessToken), callback);
    }

    public void ClaimGift(string giftId, Action<ClaimGiftResponse> callback)
    {
        Call(CLAIM_GIFT, new ClaimGiftRequest(giftId, _secretKey, _sessionToken, _businessToken), callback);
    }

    public void SendFourthShield(string receiverId)
    {
        // With a null callback, Call lists only UpdateFromResponse. The response then just
        // refreshes the images and raises OnServerResponse.
        Call<BaseServerResponse>(SEND_FOURTH_SHIELD, new SendFourthShieldRequest(receiverId, _secretKey, _sessionToken, _businessToken), null);
    }

    public void SendGiftBox(string giftBoxId, List<GiftPlayer> players, Action<PirateKings.Web_Service.ServerObjects.Responses.SendGiftBoxResponse> callback)
    {
        Call(SEND_GIFT_BOX, new SendGiftBoxRequest(giftBoxId, players, _secretKey, _sessionToken, _businessToken), callback);
    }

    #endregion

    #region Challenges

    public void GetChallenges(Action<GetChallengesResponse> callback)
    {
        // Challenge calls go to the configured challenges address instead of the session address,
        // with 0 retries.
        Call(GET_CHALLENGES, new GetChallengesRequest(_secretKey, _sessionToken, _businessToken), callback, 0,
             JellyServiceLocator.GameConfig.ChallengesServerAddress);
    }

    public void GetChallenge(string challengeId, Action<GetChallengeResponse> callback)
    {
        Call(GET_CHALLENGE, new GetChallengeRequest(_secretKey, _sessionToken, _businessToken, challengeId), callback, 0,
             JellyServiceLocator.GameConfig.ChallengesServerAddress);
    }

    public void ClaimChallenge(string challengeId, Action<BaseServerResponse> callback)
    {
        Call(CLAIM_CHALLENGE, new GetChallengeRequest(_secretKey, _sessionToken, _businessToken, challengeId), callback, 0,
             JellyServiceLocator.GameConfig.ChallengesServerAddress);
    }

    #endregion

    #region Tournaments

    public void GetTournaments(Action<GetTournamentsResponse> callback)
    {
        Call(GET_TOURNAMENTS, new GetTournamentsRequest(_secretKey, _sessionToken, _businessToken), callback);
    }

    public void GetTournamentLeaderboard(string tournamentId, Action<GetTournamentLeaderboardResponse> callback)
    {
        Call(GET_TOURNAMENT_LEADERBOARD, new GetTournamentLeaderboardRequest(_secretKey, _sessionToken, _businessToken, tournamentId), callback);
    }

    public void ClaimTournament(string tournamentId, Action<BaseServerResponse> callback)
    {
        Call(CLAIM_TOURNAMENT, new ClaimTournamentRequest(_secretKey, _sessionToken, _businessToken, tournamentId), callback);
    }

    #endregion

    #region Gameplay

    public void OpenChest(Action<OpenChestResponse> callback)
    {
        Call(OPEN_CHEST, new BasePlayerRequest(_secretKey, _sessionToken, _businessToken), callback);
    }

    /// <summary>
    /// Spends a slot coin on a pull of the slot machine's lever: the server pays the win and counts the free slot spins
    /// towards the treasure chest.
    /// </summary>
    public void SlotSpin(Action<SlotSpinResponse> callback)
    {
        Call(SLOT_SPIN, new SlotSpinRequest(_secretKey, _sessionToken, _businessToken, default(SlotMachineResultType), false), callback);
    }

    public IPromise<FinishIslandResponse> CompleteIslandRequest(string[] friendsFbIds)
    {
        // Only Resolve is wired, so the promise resolves with whatever response arrives,
        // connection failures included. It is never rejected here, and callers must inspect the
        // response.
        var promise = new Promise<FinishIslandResponse>();
        Call<FinishIslandResponse>(COMPLETE_ISLAND, new FriendsListRequest(_secretKey, _sessionToken, _businessToken, friendsFbIds), promise.Resolve);
        return promise;
    }

    /// <summary>
    /// Builds the island item's next level (or repairs it when damaged): the server charges its price or answers NotEnoughCash.
    /// </summary>
    public void BuildItem(IslandItemType item, bool repair, Action<BuildResponse> callback)
    {
        // The same request goes to either function. The item travels as its enum name, so a member
        // named Ship is sent as "Ship".
        Call(repair ? REPAIR_ITEM : BUILD_ITEM, new IslandItemRequest(_secretKey, _sessionToken, _businessToken, item.ToString()), callback);
    }

    public void AttackRandom(IslandItemType item, Action<AttackResponse> callback)
    {
        Call(ATTACK_RANDOM, new IslandItemRequest(_secretKey, _sessionToken, _businessToken, item.ToString()), callback);
    }

    public void AttackFriend(string friendSecretKey, IslandItemType item, Action<AttackResponse> callback)
    {
        Call(ATTACK_FRIEND, new AttackFriendRequest(_secretKey, _sessionToken, _businessToken, friendSecretKey, item.ToString()), callback);
    }

    public void AttackRevenge(int revengeIndex, IslandItemType item, Action<AttackResponse> callback)
    {
        // The revenge index is sent as a decimal string, for example 2 becomes "2".
        Call(ATTACK_REVENGE, new AttackRevengeRequest(_secretKey, _sessionToken, _businessToken, revengeIndex.ToString(), item.ToString()), callback);
    }

    /// <summary>
    /// Spins the wheel at the bet multiplier: the server picks the segment, takes the spins and credits its reward.
    /// </summary>
    public void SpinWheel(int multiplier, Action<SpinWheelResponse> callback)
    {
        // Sends the version stored by Login, which is 0 before any login, together with the
        // default expected result and the default campaign.
        var request = new SpinWheelRequest(multiplier, _gameVersion, _secretKey, _sessionToken, _businessToken,
            SpinWheelRequest.DEFAULT_EXPECTED_RESULT, default(BetWheelCampaignType));
        Call(SPIN_WHEEL, request, callback);
    }

    /// <summary>
    /// Claims the reward of a watched rewarded video of this placement.
    /// </summary>
    public void VideoBonusClaim(RewardedVideoPlacementType placement, int? outOfSpinsFunnelIndex, Action<VideoBonusClaimResponse> callback)
    {
        Call(VIDEO_BONUS_CLAIM, new VideoBonusClaimRequest(_secretKey, _sessionToken, _businessToken, 0, placement, outOfSpinsFunnelIndex), callback);
    }

    /// <summary>
    /// Steals from the island picked on the steal screen (its index among the screen's islands).
    /// </summary>
    public void Steal(byte stealIndex, string[] friendsFbIds, Action<StealResponse> callback)
    {
        Call(STEAL, new StealRequest(_secretKey, _sessionToken, _businessToken, stealIndex, friendsFbIds), callback);
    }

    #endregion

    #region Mini games

    public void ClaimMiniGamePickUntilFail(Action<BaseServerResponse> callback)
    {
        Call(CLAIM_MINI_GAME_PICK_UNTIL_FAIL, new BasePlayerRequest(_secretKey, _sessionToken, _businessToken), callback);
    }

    public void GetAndClaimMiniGameAfterPurchase(Action<Mgap3ChestsResponse> callback, int retriesCount)
    {
        // Unlike the other calls, this one forwards a caller-chosen retries count and uses the
        // configured mini-game server address.
        Call(GET_AND_CLAIM_MINI_GAME_AFTER_PURCHASE, new Mgap3ChestsRequest(0, _secretKey, _sessionToken, _businessToken), callback, retriesCount,
             JellyServiceLocator.GameConfig.MgapServerAddress);
    }

    #endregion

    #region Billing

    /// <summary>
    /// Asks the server to check a store receipt (and grant its item).
    /// </summary>
    public void ValidateStorePurchase(ValidateStorePurcahseRequest purchase)
    {
        // The runtime platform picks both the function and the request. iPhone sends only the ids
        // and sale type. Every other platform sends the bundle id, signature, receipt and platform
        // type to the Purchase function. Both hand the purchase's own callback to Call.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            var request = new AppStorePurchaseRequest(_secretKey, _sessionToken, _businessToken, purchase.InternalId, purchase.TransactionId, purchase.SaleType);
            Call(APP_STORE_PURCHASE, request, purchase.Callback);
        }
        else
        {
            var request = new Assets.Scripts.Web_Service.ServerObjects.Requests.PurchaseRequest(_secretKey, _sessionToken, _businessToken,
                purchase.InternalId, JellyServiceLocator.GameConfig.BuildBundleId, purchase.Signature, purchase.Reciept,
                purchase.SaleType, purchase.TransactionId, GetPlatform());
            Call(GOOGLE_PURCHASE, request, purchase.Callback);
        }
    }

    #endregion

    #region Private

    /// <summary>
    /// Any request object is serialized with JsonUtil. A null serverAddress means the session
    /// address set by Initialize or by the last Login.
    /// </summary>
    private void Call<T>(string functionName, object request, Action<T> callback, int retriesCount = 0, string serverAddress = null)
        where T : BaseServerResponse, new()
    {
        byte[] postData = Encoding.UTF8.GetBytes(JsonUtil.Serialize(request));

        // UpdateFromResponse is always first in the list, ahead of the caller's callback. Because
        // of that, the images and OnServerResponse are handled for every call, even one made with
        // a null callback.
        var callbacks = new List<Action<T>> { response => UpdateFromResponse(response) };
        if (callback != null)
        {
            callbacks.Add(callback);
        }

        // Returns as soon as the coroutine starts, before any response, so every public call is
        // asynchronous.
        CoroutineService.StartCoroutine(Communicator.WebServiceCall<T>(functionName, serverAddress ?? _serverAddress, postData, callbacks, retriesCount));
    }

    private void UpdateFromResponse(BaseServerResponse response)
    {
        // Connection failures carry no server state, so nothing is updated and OnServerResponse is
        // not raised.
        if (response.IsConnectionFailure)
        {
            return;
        }

        // the session ended on the server (the player logged in elsewhere): the player is asked to log in again
        if (response.ErrorCode == ErrorCodeType.SessionExpired)
        {
            JellySingletonHolder<GUIManager, GUIManager>.Instance.ShowSessionExpired();
        }

        // A session-expired response still reaches this point. A null state keeps the previous
        // image, so each image changes only to a non-null value from a later response.
        if (response.PlayerState != null)
        {
            LatestPlayerImage = response.PlayerState;
        }

        if (response.Island != null)
        {
            LatestPlayerIslandImage = response.Island;
        }

        OnServerResponse.SafeInvoke(response);
    }

    /// <summary>
    /// The prelogin data may move the game to another server.
    /// </summary>
    private void UpdateServerAddress()
    {
        // With the override enabled and a non-empty string, that string wins. With the override
        // off or empty, the configured address is used, which can move a session back from an
        // earlier override.
        string address = JellyServiceLocator.GameConfig.PirateKingsServerAddress;

        var preloginData = JellyServiceLocator.PreloginManager.Data;
        if (preloginData != null && preloginData.UseOverrideConnectionString && !string.IsNullOrEmpty(preloginData.OverrideConnectionString))
        {
            address = preloginData.OverrideConnectionString;
        }

        // Only a real change logs and raises OnServerChange. The first Login after Initialize with
        // no override raises nothing.
        if (address != _serverAddress)
        {
            Debugger.Log("Game server changed to " + address);
            _serverAddress = address;
            OnServerChange.SafeInvoke();
        }
    }

    private static LoginRequest.PlatformType GetPlatform()
    {
        // Any other runtime, such as the editor, maps to Unknown, and WebGL maps to the Facebook
        // platform type.
        switch (Application.platform)
        {
            case RuntimePlatform.IPhonePlayer:
                return LoginRequest.PlatformType.IPhonePlayer;
            case RuntimePlatform.Android:
                return LoginRequest.PlatformType.Android;
            case RuntimePlatform.WebGLPlayer:
                return LoginRequest.PlatformType.Facebook;
            default:
                return LoginRequest.PlatformType.Unknown;
        }
    }

    /// <summary>
    /// Relays the communicator's event to this client's subscribers, so they need no reference to
    /// the communicator.
    /// </summary>
    private void CommunicatorCompleteConnectionFailure()
    {
        OnCompleteConnectionFailure.SafeInvoke();
    }

    private void CommunicatorOutOfSync()
    {
        OnOutOfSync.SafeInvoke();
    }

    #endregion
}
