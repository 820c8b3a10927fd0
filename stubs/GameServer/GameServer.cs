// Stand-in for the Pirate Kings game server: a small HTTP server on 127.0.0.1 (a free port) that answers
// each call the client's CKMClient makes (POST {Address}/{Function}/ with the request as JSON) from the
// request and a small in-memory set of players, plus the prelogin data file the client reads first, and
// takes the game's telemetry posts (logs, jdp, cloud analytics, SQS tracking), recording each in ReceivedCalls.
// The host and the tests start it, and hand Address / PreloginDataAddress / CloudAnalyticsAddress to the
// game's configuration; the SQS tracking address goes out in the login's dynamic parameters.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace GameServerStandIn
{
    public class GameServer : IDisposable
    {
        // game variables the server plays by (sent to the client in the login response)
        public const int MaxSpins = 50;
        public const int StartingSpins = 50;
        public const long StartingCash = 10000;
        public const int SpinTickAmount = 5;
        /// <summary>Seconds between spin ticks (the host's --spin-tick sets a short one, so regeneration is seen).</summary>
        public static int SpinTickSeconds = 3600;
        public const int ChestOpenSlotSpins = 3;

        // an error the client has no name for: reads as an invalid response
        private const int InvalidRequestCode = 99;

        private readonly HttpListener _listener = new HttpListener();
        private readonly object _lock = new object();
        private readonly Dictionary<string, Func<ServerPlayer, JObject, JObject>> _calls;
        private readonly List<ServerPlayer> _players = new List<ServerPlayer>();
        private readonly HashSet<string> _paidReceipts = new HashSet<string>();
        private readonly HashSet<string> _usedReceipts = new HashSet<string>();
        private readonly List<string> _receivedCalls = new List<string>();
        private readonly Random _random = new Random();
        private int _newPlayerSpins = StartingSpins;
        private int _newPlayerSecondsToSpinTick = SpinTickSeconds;

        private GameServer(int port)
        {
            Address = "http://127.0.0.1:" + port;
            _listener.Prefixes.Add(Address + "/");
            _calls = new Dictionary<string, Func<ServerPlayer, JObject, JObject>>(StringComparer.OrdinalIgnoreCase)
            {
                ["GetAvailablePirateAvatarsList"] = GetAvailablePirateAvatarsList,
                ["GetPromoPopupsList"] = GetPromoPopupsList,
                ["GetPowerups"] = GetPowerups,
                ["GetLanguage"] = (p, r) => Answer(p, false, new JObject { ["Language"] = p.Language }),
                ["SetLanguage"] = SetLanguage,
                ["ChangeName"] = ChangeName,
                ["GetFriends"] = GetFriends,
                ["GetFriendRequests"] = GetFriendRequests,
                ["ApproveFriend"] = ApproveFriend,
                ["DeclineFriend"] = DeclineFriend,
                ["RemoveFriend"] = RemoveFriend,
                ["SendFriendInvite"] = SendFriendInvite,
                ["GetPlayerByCode"] = GetPlayerByCode,
                ["GetPlayerShareLink"] = (p, r) => Answer(p, false, new JObject { ["ShareUrl"] = Address + "/Invite/" + p.Code }),
                ["GetLeaderboard"] = GetLeaderboard,
                ["GetGiftData"] = GetGiftData,
                ["GetGifts"] = GetGifts,
                ["ClaimGift"] = ClaimGift,
                ["SendFourthShield"] = SendFourthShield,
                ["SendGiftBox"] = SendGiftBox,
                ["GetChallenges"] = GetChallenges,
                ["GetChallenge"] = GetChallenge,
                ["ClaimChallenge"] = ClaimChallenge,
                ["GetTournaments"] = GetTournaments,
                ["ClaimTournament"] = ClaimTournament,
                ["GetTournamentLeaderboard"] = GetTournamentLeaderboard,
                ["OpenChest"] = OpenChest,
                ["SlotSpin"] = SlotSpin,
                ["CompleteIsland"] = CompleteIsland,
                ["BuildItem"] = (p, r) => BuildItem(p, r, false),
                ["RepairItem"] = (p, r) => BuildItem(p, r, true),
                ["AttackRandom"] = (p, r) => AttackSpin(p, r, p.AttackTarget ?? RandomOther(p)),
                ["AttackFriend"] = (p, r) => AttackSpin(p, r, Find((string)r["PlayerId"])),
                ["AttackRevenge"] = (p, r) => AttackSpin(p, r, Revenge(p, (int?)r["RevengeIndex"] ?? -1)),
                ["ClaimMiniGamePickUntilFail"] = ClaimMiniGamePickUntilFail,
                ["GetAndClaimMiniGameAfterPurchase"] = GetAndClaimMiniGameAfterPurchase,
                ["Purchase"] = (p, r) => Purchase(p, r, (string)r["ReceiptData"]),
                ["AppStorePurchase"] = (p, r) => Purchase(p, r, (string)r["TransactionId"]),
                ["SpinWheel"] = SpinWheel,
                ["VideoBonusClaim"] = VideoBonusClaim,
                ["Steal"] = Steal,
            };
            PromoCampaigns = Campaigns();
        }

        #region Control

        /// <summary>Starts a server on 127.0.0.1: on the port given (a server coming back up), else on a free one.</summary>
        public static GameServer Start(int port = 0)
        {
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }

            var server = new GameServer(port);
            server._listener.Start();
            Task.Run(server.Listen);
            return server;
        }

        /// <summary>Base address of the game server (ServersConfiguration.ServerAddress).</summary>
        public string Address { get; private set; }

        /// <summary>Address of the prelogin data (ServersConfiguration.PreloginDataAddress).</summary>
        public string PreloginDataAddress { get { return Address + "/PreloginData"; } }

        /// <summary>Address the cloud analytics events are posted to (ServersConfiguration.CloudAnalyticsServer).</summary>
        public string CloudAnalyticsAddress { get { return Address + "/CloudAnalytics"; } }

        /// <summary>Address of the challenges' asset bundles (ServersConfiguration.ChallengeBundlesAddress):
        /// Address/ChallengeBundles/PLATFORM/BUNDLE.unity3d, for the challenges and the tournament the server runs.</summary>
        public string ChallengeBundlesAddress { get { return Address + "/ChallengeBundles/"; } }

        /// <summary>Address the SQS tracking events are posted to (login dynamic parameter SQSTrackingUrl).</summary>
        public string SQSTrackingAddress { get { return Address + "/SQSTracking"; } }

        /// <summary>Logins with an older GameVersion are answered OldGameClient.</summary>
        public int MinGameVersion { get; set; }

        /// <summary>The functions called so far, in order.</summary>
        public IList<string> ReceivedCalls
        {
            get { lock (_lock) { return _receivedCalls.ToArray(); } }
        }

        /// <summary>The CRM promo campaigns, one of each popup type the game acts on: GetPromoPopupsList hands a player's
        /// second and later logins the next one in turn (popup A, the one after it popup B).</summary>
        public List<JObject> PromoCampaigns { get; private set; }

        /// <summary>The premium store's special offer bundle: a one-time offer each player is offered until he buys it.</summary>
        public JObject SpecialOfferPremiumPackage { get; set; } = Bundle("bundle_offer", 50000, 30);

        // a 1x1 PNG: the campaigns' images
        private static readonly byte[] BlankPng = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNk+M9QDwADhgGAWjR9awAAAABJRU5ErkJggg==");

        /// <summary>The promo images served at Address/PromoImages/NAME (by NAME): the campaigns' content and button; others are not found.</summary>
        public IDictionary<string, byte[]> PromoImages { get; } = new Dictionary<string, byte[]>
        {
            ["content.png"] = BlankPng, ["button.png"] = BlankPng,
        };

        /// <summary>Makes the store receipt one the server accepts as paid (a test's own call).</summary>
        public void RegisterPaidReceipt(string receipt)
        {
            lock (_lock) { _paidReceipts.Add(receipt); }
        }

        /// <summary>Seconds of each timed powerup (by its response field, e.g. "SpinBarCapPowerup") a new player starts with.</summary>
        public IDictionary<string, int> NewPlayerPowerupSeconds { get; } = new Dictionary<string, int>();

        /// <summary>The length of the events (the challenge and the tournament) servers started from now on run (the host's --events).</summary>
        public static int DefaultEventSeconds { get; set; } = 3 * 24 * 3600;

        /// <summary>The length of the running challenge and tournament a new player joins; each ends that long after he joins.</summary>
        public int EventSeconds { get; set; } = DefaultEventSeconds;

        /// <summary>The segment type (e.g. "Attack", "Steal") spins stop on from now on (a test's own call); a random segment when null.</summary>
        public string NextSegmentType { get; set; }

        /// <summary>Adds a player who never logged in (another pirate for a test); returns his secret key.</summary>
        public string AddPlayer(string name)
        {
            lock (_lock) { return NewPlayer(null, name, DateTime.UtcNow).Key; }
        }

        /// <summary>Players created from now on start with these spins, their next spins coming back after these seconds (a test's own call).</summary>
        public void SetNewPlayerSpins(int spins, int secondsToNextSpins)
        {
            lock (_lock)
            {
                _newPlayerSpins = spins;
                _newPlayerSecondsToSpinTick = secondsToNextSpins;
            }
        }

        /// <summary>One player robs another of cash, as a steal does: the victim reads it in his news.</summary>
        private void Steal(string thiefKey, string victimKey, long amount)
        {
            lock (_lock)
            {
                ServerPlayer thief = Find(thiefKey), victim = Find(victimKey);
                victim.Cash -= amount;
                thief.Cash += amount;
                victim.PendingNews.Add(new JObject
                {
                    ["Type"] = "Steal",
                    ["ByWhom"] = thief.SimplePlayer("Random"),
                    ["StealData"] = new JObject { ["StolenAmount"] = amount },
                    ["SecondsAgo"] = 0,
                });
            }
        }

        /// <summary>The cash a player has.</summary>
        public long CashOf(string key)
        {
            lock (_lock) { return Find(key).Cash; }
        }

        /// <summary>A player's island as the server keeps it (each item's level and damage).</summary>
        public JObject IslandOf(string key)
        {
            lock (_lock) { return Find(key).Island(); }
        }

        /// <summary>Builds every item of the player's island to the top level but the animal's last, as buying them does (a test's own call).</summary>
        public void BuildIsland(string key)
        {
            lock (_lock)
            {
                ServerPlayer player = Find(key);
                for (int i = 0; i < player.ItemLevels.Length; i++) player.ItemLevels[i] = ServerPlayer.ItemMaxLevel;
                player.ItemLevels[0]--;
            }
        }

        /// <summary>Makes two players maties, as an approved request does (a test's own call).</summary>
        public void AddFriends(string key, string otherKey)
        {
            lock (_lock)
            {
                ServerPlayer player = Find(key), friend = Find(otherKey);
                player.Friends.Add(friend);
                friend.Friends.Add(player);
                player.FriendsChanged();
                friend.FriendsChanged();
            }
        }

        /// <summary>The code others type in to find the player.</summary>
        public string CodeOf(string key)
        {
            lock (_lock) { return Find(key).Code; }
        }

        /// <summary>Whether two players are maties.</summary>
        public bool AreFriends(string key, string otherKey)
        {
            lock (_lock) { return Find(key).Friends.Contains(Find(otherKey)); }
        }

        /// <summary>The gifts a player has not claimed yet.</summary>
        public int UnclaimedGifts(string key)
        {
            lock (_lock) { return Find(key).Gifts.FindAll(g => !(bool)g["IsClaimed"]).Count; }
        }

        /// <summary>Whether the server answers: false, it stops answering (connections are refused); true again, it
        /// answers at the same address with the players it had (the host's server down / server up).</summary>
        public bool IsUp
        {
            get { return _listener.IsListening; }
            set
            {
                if (value == _listener.IsListening) return;
                if (value)
                {
                    _listener.Start();
                    Task.Run(Listen);
                }
                else _listener.Stop();
            }
        }

        public void Stop()
        {
            if (_listener.IsListening)
            {
                _listener.Stop();
            }
            _listener.Close();
        }

        public void Dispose()
        {
            Stop();
        }

        #endregion

        #region HTTP

        private async Task Listen()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await _listener.GetContextAsync();
                }
                catch (Exception)
                {
                    return; // stopped
                }
                try
                {
                    Serve(context);
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine("GameServer: " + e);
                    try { Reply(context, 500, new JObject { ["Error"] = e.Message }); } catch (Exception) { }
                }
            }
        }

        private void Serve(HttpListenerContext context)
        {
            string[] segments = context.Request.Url.AbsolutePath.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            string function = segments.Length > 0 ? segments[0] : string.Empty;

            string body;
            using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
            {
                body = reader.ReadToEnd();
            }
            JObject request = string.IsNullOrWhiteSpace(body) ? new JObject() : JObject.Parse(body);

            JObject answer;
            lock (_lock)
            {
                _receivedCalls.Add(function);

                if (function.Equals("PromoImages", StringComparison.OrdinalIgnoreCase))
                {
                    byte[] image;
                    if (segments.Length > 1 && PromoImages.TryGetValue(segments[1], out image))
                    {
                        ReplyBytes(context, "image/png", image);
                    }
                    else
                    {
                        Reply(context, 404, new JObject { ["Error"] = "No image" });
                    }
                    return;
                }

                if (function.Equals("ChallengeBundles", StringComparison.OrdinalIgnoreCase))
                {
                    if (segments.Length == 3 && (segments[2].StartsWith("challenge_", StringComparison.OrdinalIgnoreCase) || segments[2].StartsWith(TournamentId + ".", StringComparison.OrdinalIgnoreCase))
                        && segments[2].EndsWith(".unity3d", StringComparison.OrdinalIgnoreCase))
                    {
                        byte[] bundle = Encoding.UTF8.GetBytes("UnityFS " + segments[2].Substring(0, segments[2].Length - ".unity3d".Length));
                        ReplyBytes(context, "application/octet-stream", bundle);
                    }
                    else
                    {
                        Reply(context, 404, new JObject { ["Error"] = "No bundle" });
                    }
                    return;
                }

                if (function.Equals("PreloginData", StringComparison.OrdinalIgnoreCase))
                {
                    answer = PreloginData();
                }
                else if (function.Equals("Log", StringComparison.OrdinalIgnoreCase) || function.Equals("jdp", StringComparison.OrdinalIgnoreCase)
                         || function.Equals("CloudAnalytics", StringComparison.OrdinalIgnoreCase) || function.Equals("SQSTracking", StringComparison.OrdinalIgnoreCase))
                {
                    answer = new JObject(); // logs and analytics events are taken (recorded above) and dropped
                }
                else if (function.Equals("Login", StringComparison.OrdinalIgnoreCase))
                {
                    answer = Login(request, context.Request.RemoteEndPoint);
                }
                else if (_calls.TryGetValue(function, out var call))
                {
                    ServerPlayer player = Find((string)request["secretKey"]);
                    if (player == null || player.SessionToken != (string)request["sessionToken"])
                    {
                        answer = Error("SessionExpired");
                    }
                    else
                    {
                        player.RegenerateSpins(DateTime.UtcNow, MaxSpins, SpinTickAmount, SpinTickSeconds);
                        SendFriendsGifts(player, DateTime.UtcNow);
                        answer = call(player, request);
                    }
                }
                else
                {
                    Reply(context, 404, new JObject { ["Error"] = "No function " + function });
                    return;
                }
            }
            Reply(context, 200, answer);
        }

        private static void Reply(HttpListenerContext context, int status, JObject answer)
        {
            context.Response.StatusCode = status;
            ReplyBytes(context, "application/json", Encoding.UTF8.GetBytes(answer.ToString(Newtonsoft.Json.Formatting.None)));
        }

        private static void ReplyBytes(HttpListenerContext context, string contentType, byte[] bytes)
        {
            context.Response.ContentType = contentType;
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.OutputStream.Close();
        }

        #endregion

        #region Answers

        private ServerPlayer Find(string key)
        {
            if (string.IsNullOrEmpty(key)) return null;
            return _players.Find(p => p.Key == key);
        }

        private static string NewId()
        {
            return Guid.NewGuid().ToString("N");
        }

        // Players live in memory only: a device's player gets the same key from every server run, so a saved login
        // still names that player after a restart.
        private static string DeviceKey(string udid)
        {
            using (var sha = System.Security.Cryptography.SHA256.Create())
            {
                return BitConverter.ToString(sha.ComputeHash(System.Text.Encoding.UTF8.GetBytes(udid)), 0, 16).Replace("-", "").ToLowerInvariant();
            }
        }

        /// <summary>A valid answer with the player's state; a change raises the player's cache index.</summary>
        private static JObject Answer(ServerPlayer player, bool changed, JObject fields)
        {
            if (changed)
            {
                player.CacheIndex++;
            }
            var answer = new JObject
            {
                ["ErrorCode"] = "OK",
                ["PlayerState"] = player.PlayerState(),
                ["Island"] = player.Island(),
                ["News"] = new JArray(player.PendingNews),
                ["NextSpinClaimSeconds"] = player.Spins < MaxSpins ? Math.Max(1, (int)(player.NextSpinTick - DateTime.UtcNow).TotalSeconds) : 0,
                ["DidIncrementCacheIndex"] = changed,
            };
            player.PendingNews.Clear();
            player.PendingChallengePoints.Clear();
            answer.Merge(fields);
            return answer;
        }

        private static JObject Error(JToken code)
        {
            return new JObject { ["ErrorCode"] = code };
        }

        private JObject PreloginData()
        {
            return new JObject
            {
                ["UseOldErrorReporting"] = false,
                ["TraceLogSendOnException"] = false,
                ["DontSendFacebookIdsToServer"] = false,
                ["OverrideConnectionString"] = string.Empty,
                ["UseOverrideConnectionString"] = false,
                ["LogURL"] = Address + "/Log",
                ["GameId"] = "pk.client",
                ["LogLevel"] = "Error",
                ["TraceLogSize"] = 500,
                ["TraceLogUnityLogLevel"] = "Exception",
                ["IsBestHttpEnabled"] = false,
                ["LocalCacheTime"] = 5,
                ["JdpEventsUrl2"] = Address + "/jdp/events",
                ["JdpPeopleUrl2"] = Address + "/jdp/people",
                ["LangGlobalFeatureOn"] = true,
                ["LangAndroidFeatureOn"] = true,
                ["IsFriendsPermissionMandatory"] = false,
                ["CloudAnalyticsOn"] = true,
            };
        }

        private static JObject Variables(bool outOfSpinsFunnel)
        {
            return new JObject
            {
                ["is_out_of_spins_funnel_enabled"] = outOfSpinsFunnel,
                ["max_spins"] = MaxSpins,
                ["new_player_starting_spins"] = StartingSpins,
                ["spin_tick_amount"] = SpinTickAmount,
                ["spin_tick_duration_seconds"] = SpinTickSeconds,
                ["loading_popup_timeout_ms"] = 10000,
                ["localization_enabled"] = true,
                ["gifting_enabled"] = true,
                ["powerups_enabled"] = true,
                ["fourth_shield_enabled"] = true,
                ["quests_enabled"] = false,
                ["friends_connector"] = true,
                ["premium_slot_tokens_amount"] = 3,
                ["slot_treasure_open_free_spin_amount"] = ChestOpenSlotSpins,
                ["rate_us_popup_level"] = 2,
                ["completed_island_unlock_level"] = 2,
                ["is_wooden_chest_enabled_v277"] = true, // the free wooden chest for a rewarded video
                ["jdp_featureflag"] = true, // the JDP (Mixpanel) sender is on: its events go to JdpEventsUrl2 here
            };
        }

        /// <summary>A plain package of the server's catalogue: the spins items (the first is the out-of-spins offer, the funnel's first step offers the second).</summary>
        private static JObject SpinsPackage()
        {
            var items = new JArray();
            foreach (var amount in new[] { 100, 250 })
            {
                items.Add(new JObject { ["ID"] = "spins_" + amount, ["ExternalId"] = "spins_" + amount, ["Type"] = "Spins", ["Amount"] = amount, ["PriceTier"] = amount / 100 * 1.99f, ["MgapType"] = "MGAP_3chests" });
            }
            return new JObject { ["ID"] = "spins_package", ["Items"] = items };
        }

        /// <summary>The out-of-cash offers: two cash items.</summary>
        private static JObject CashPackage()
        {
            var items = new JArray();
            foreach (var amount in new[] { 200000, 50000 })
            {
                items.Add(new JObject { ["ID"] = "cash_" + amount, ["ExternalId"] = "cash_" + amount, ["Type"] = "Cash", ["Amount"] = amount, ["PriceTier"] = amount / 50000 * 0.99f, ["MgapType"] = "MGAP_3chests" });
            }
            return new JObject { ["ID"] = "cash_package", ["Items"] = items };
        }

        /// <summary>The store items of the timed powerups and the faster miners (GetPowerups names them by ID).</summary>
        private static JObject PowerupsPackage()
        {
            var items = new JArray();
            foreach (var id in new[] { "powerup_cashmultiplier", "powerup_spincap", "powerup_spinregen", "powerup_doublehit", "powerup_fasterminers" })
            {
                items.Add(new JObject { ["ID"] = id, ["ExternalId"] = id, ["Type"] = "Powerup", ["Amount"] = 1, ["PriceTier"] = 0.99f });
            }
            return new JObject { ["ID"] = "powerups_package", ["Items"] = items };
        }

        /// <summary>A package of one item (the upsales, the slot coins): its id is its type and amount.</summary>
        private static JObject OneItemPackage(string type, int amount, float priceTier)
        {
            string id = type.ToLowerInvariant() + "_" + amount;
            var item = new JObject { ["ID"] = id, ["ExternalId"] = id, ["Type"] = type, ["Amount"] = amount, ["PriceTier"] = priceTier };
            return new JObject { ["ID"] = id + "_package", ["Items"] = new JArray(item) };
        }

        /// <summary>A bundle of cash and spins sold as one item (the special offer, a promo's bundle).</summary>
        private static JObject Bundle(string id, long cash, int spins)
        {
            return new JObject
            {
                ["PremiumItemID"] = id, ["ExternalId"] = id, ["PriceTier"] = 4, ["IsOneTimeOffer"] = true,
                ["BundleItems"] = new JArray(new JObject { ["Valuable"] = "Cash", ["Amount"] = cash }, new JObject { ["Valuable"] = "Spins", ["Amount"] = spins }),
            };
        }

        private ServerPlayer NewPlayer(string udid, string name, DateTime now)
        {
            var player = new ServerPlayer
            {
                Number = _players.Count + 1,
                // a pirate (no device) is keyed by his number: "Pirate 2" has the same code in every run
                Key = DeviceKey(string.IsNullOrEmpty(udid) ? "pirate " + (_players.Count + 1) : udid),
                Udid = udid,
                Name = string.IsNullOrEmpty(name) ? "Pirate " + (_players.Count + 1) : name,
                Cash = StartingCash,
                Spins = _newPlayerSpins,
                NextSpinTick = now.AddSeconds(_newPlayerSecondsToSpinTick),
                LastLogin = now,
            };
            // he joins the running challenge and tournament
            player.EventSeconds = EventSeconds;
            player.ChallengeEnd = now.AddSeconds(EventSeconds);
            player.TournamentEnd = now.AddSeconds(EventSeconds);
            foreach (var powerup in NewPlayerPowerupSeconds)
            {
                player.PowerupEnds[powerup.Key] = now.AddSeconds(powerup.Value);
            }
            _players.Add(player);
            return player;
        }

        private JObject Login(JObject request, IPEndPoint remote)
        {
            string udid = (string)request["UDID"];
            string gcid = (string)request["GCID"];
            string fbid = (string)request["FBID"];
            int gameVersion = (int?)request["GameVersion"] ?? 0;

            if (gameVersion < MinGameVersion)
            {
                return Error("OldGameClient");
            }

            ServerPlayer player = null;
            if (!string.IsNullOrEmpty(fbid)) player = _players.Find(p => p.Fbid == fbid);
            if (player == null && !string.IsNullOrEmpty(gcid)) player = _players.Find(p => p.Gcid == gcid);
            if (player == null && !string.IsNullOrEmpty(udid)) player = _players.Find(p => p.Udid == udid && string.IsNullOrEmpty(p.Fbid));

            DateTime now = DateTime.UtcNow;
            bool isNewPlayer = player == null;
            if (isNewPlayer)
            {
                player = NewPlayer(udid, (string)request["FBName"], now);
            }
            if (!string.IsNullOrEmpty(fbid)) player.Fbid = fbid;
            if (!string.IsNullOrEmpty(gcid)) player.Gcid = gcid;
            if (!string.IsNullOrEmpty((string)request["Language"])) player.Language = (string)request["Language"];

            int daysSinceLastLogin = (int)(now - player.LastLogin).TotalDays;
            player.LastLogin = now;
            player.SessionNumber++;
            // every third session of a player opens with the pick-until-fail game (the one offered before, if unplayed)
            if (player.SessionNumber % 3 == 0 && player.PickUntilFail == null) player.PickUntilFail = NewPickUntilFail(player);
            player.SessionToken = NewId();
            player.RegenerateSpins(now, MaxSpins, SpinTickAmount, SpinTickSeconds);

            var worldVersions = new JArray();
            for (int i = 0; i < player.IslandLevel + 4; i++) worldVersions.Add(1);

            return Answer(player, false, new JObject
            {
                ["Key"] = player.Key,
                ["SessionToken"] = player.SessionToken,
                ["JellyId"] = player.Number,
                ["IsConnectedToFacebook"] = !string.IsNullOrEmpty(player.Fbid),
                ["DidReceiveFBBonus"] = false,
                ["DaysSinceLastLoggedIn"] = daysSinceLastLogin,
                ["SessionNumber"] = player.SessionNumber,
                ["IP"] = remote.Address.ToString(),
                ["PlayerMetaData"] = player.MetaData(),
                ["WorldVersions"] = worldVersions,
                ["Variables"] = Variables(InOutOfSpinsFunnel(player)),
                ["OutOfSpinsFunnelData"] = InOutOfSpinsFunnel(player) ? new JArray(new JObject { ["PremiumItemID"] = "spins_250" }, new JObject { ["PremiumItemID"] = "spins_100" }) : null,
                ["DynamicParameters"] = new JArray(new JObject { ["Name"] = "ExpirationDelay", ["Value"] = "12960000" },
                                                   new JObject { ["Name"] = "SupportPageUrl", ["Value"] = Address + "/Support" },
                                                   new JObject { ["Name"] = "FAQPageUrl", ["Value"] = Address + "/FAQ" },
                                                   new JObject { ["Name"] = "SQSTrackingUrl", ["Value"] = SQSTrackingAddress }),
                ["IslandShopPrice"] = ShopPrices(player.IslandLevel),
                ["BetWheelsData"] = BetWheels(player.IslandLevel),
                ["RepairItemPriceModifier"] = 0.5f,
                ["OutOfSpinsPremiumPackage"] = SpinsPackage(),
                ["OutOfCashPremiumPackage"] = CashPackage(),
                ["CashStorePremiumPackage"] = CashPackage(),
                ["SpinStorePremiumPackage"] = SpinsPackage(),
                ["SlotTokensPremiumPackage"] = OneItemPackage("SlotSpins", 10, 0.99f),
                ["CashUpsalePremiumPackage"] = OneItemPackage("Cash", 500000, 9.99f),
                ["SpinUpsalePremiumPackage"] = OneItemPackage("Spins", 600, 9.99f),
                ["PowerupsPremiumPackage"] = PowerupsPackage(),
                ["SpecialOfferPremiumPackage"] = player.BoughtSpecialOffer ? null : SpecialOfferPremiumPackage,
                ["MgpufData"] = new JObject { ["IsTeaser"] = false, ["MgpufInfo"] = player.PickUntilFail },
                ["MgapInfo"] = new JObject { ["MgapStatus"] = player.MgapStatus, ["MgapType"] = "MGAP_3chests" },
                ["SlotSpinTokens"] = player.SlotSpinTokens,
                ["FreeSlotSpinsCount"] = player.FreeSlotSpins,
                ["StoredAttackOrSteal"] = StoredAttackOrSteal(player),
                ["ShareCode"] = player.Code,
            });
        }

        /// <summary>The out-of-spins funnel is on for a returning player (his second session on): the login turns it on and
        /// sends a spins package for each of its steps.</summary>
        private static bool InOutOfSpinsFunnel(ServerPlayer player)
        {
            return player.SessionNumber > 1;
        }

        private JObject GetAvailablePirateAvatarsList(ServerPlayer player, JObject request)
        {
            return Answer(player, false, new JObject
            {
                ["Avatars"] = new JArray(),
                ["HasAllPirates"] = false,
                ["CanBuyChest"] = false,
                ["PirateCreditsAmount"] = 0,
            });
        }

        /// <summary>The player's pirate name and avatar (a name is needed).</summary>
        private JObject ChangeName(ServerPlayer player, JObject request)
        {
            string name = ((string)request["NewName"] ?? string.Empty).Trim();
            if (name.Length == 0)
            {
                return Error(InvalidRequestCode);
            }
            player.Name = name;
            if (!string.IsNullOrEmpty((string)request["NewAvatar"])) player.PirateAvatar = (string)request["NewAvatar"];
            return Answer(player, true, new JObject());
        }

        private JObject SetLanguage(ServerPlayer player, JObject request)
        {
            player.Language = (string)request["Language"] ?? player.Language;
            return Answer(player, false, new JObject { ["Language"] = player.Language });
        }

        private JObject GetFriends(ServerPlayer player, JObject request)
        {
            // the list is up to date when it hasn't changed since the time stamp the client has
            long since = (long?)request["EpochTimeStamp"] ?? 0;
            var friends = new JArray();
            foreach (ServerPlayer friend in player.Friends) friends.Add(friend.SimplePlayer("Friend"));
            return Answer(player, false, new JObject
            {
                ["Friends"] = friends,
                ["LastTimeStamp"] = player.FriendsTimeStamp,
                ["Status"] = since > 0 && since >= player.FriendsTimeStamp ? "Up2Date" : "OK",
            });
        }

        private JObject GetFriendRequests(ServerPlayer player, JObject request)
        {
            // the pirates' rule: a player with no request waiting has one from a pirate who isn't his matie yet
            if (player.FriendRequests.Count == 0)
            {
                ServerPlayer pirate = _players.Find(p => p != player && p.SessionToken == null && !player.Friends.Contains(p))
                    ?? NewPlayer(null, null, DateTime.UtcNow);
                Invite(pirate, player);
            }
            var requests = new JArray();
            foreach (JObject friendRequest in player.FriendRequests)
            {
                ServerPlayer from = Find((string)friendRequest["From"]);
                if (from == null) continue;
                requests.Add(new JObject
                {
                    ["Friend"] = from.SimplePlayer("Random"),
                    ["CreatedDate"] = friendRequest["CreatedDate"],
                    ["IsNew"] = friendRequest["IsNew"],
                });
                friendRequest["IsNew"] = false; // seen
            }
            return Answer(player, false, new JObject { ["FriendRequests"] = requests });
        }

        /// <summary>Removes and returns the request the player got from that sender (null if none).</summary>
        private static JObject TakeFriendRequest(ServerPlayer player, string fromKey)
        {
            JObject friendRequest = player.FriendRequests.Find(r => (string)r["From"] == fromKey);
            if (friendRequest != null) player.FriendRequests.Remove(friendRequest);
            return friendRequest;
        }

        private JObject ApproveFriend(ServerPlayer player, JObject request)
        {
            ServerPlayer friend = Find((string)request["PlayerId"]);
            if (friend == null || TakeFriendRequest(player, friend.Key) == null)
            {
                return Error(InvalidRequestCode);
            }

            TakeFriendRequest(friend, player.Key);
            if (!player.Friends.Contains(friend))
            {
                player.Friends.Add(friend);
                friend.Friends.Add(player);
                player.FriendsChanged();
                friend.FriendsChanged();
            }
            return Answer(player, false, new JObject());
        }

        private JObject DeclineFriend(ServerPlayer player, JObject request)
        {
            if (TakeFriendRequest(player, (string)request["PlayerId"]) == null)
            {
                return Error(InvalidRequestCode);
            }
            return Answer(player, false, new JObject());
        }

        private JObject RemoveFriend(ServerPlayer player, JObject request)
        {
            ServerPlayer friend = Find((string)request["PlayerId"]);
            if (friend == null || !player.Friends.Remove(friend))
            {
                return Error(InvalidRequestCode);
            }

            friend.Friends.Remove(player);
            player.FriendsChanged();
            friend.FriendsChanged();
            return Answer(player, false, new JObject());
        }

        private JObject SendFriendInvite(ServerPlayer player, JObject request)
        {
            ServerPlayer invitee = Find((string)request["PlayerId"]);
            if (!Invite(player, invitee))
            {
                return Error(InvalidRequestCode);
            }
            // a pirate (a player who never logs in) accepts at once
            if (invitee.SessionToken == null)
            {
                TakeFriendRequest(invitee, player.Key);
                TakeFriendRequest(player, invitee.Key);
                AddFriends(player.Key, invitee.Key);
            }
            return Answer(player, false, new JObject());
        }

        /// <summary>Gives the invitee a friend request from the player, unless they are the same or already friends.</summary>
        private static bool Invite(ServerPlayer player, ServerPlayer invitee)
        {
            if (player == null || invitee == null || invitee == player || player.Friends.Contains(invitee))
            {
                return false;
            }

            if (!invitee.FriendRequests.Exists(r => (string)r["From"] == player.Key))
            {
                invitee.FriendRequests.Add(new JObject
                {
                    ["From"] = player.Key,
                    ["CreatedDate"] = DateTime.UtcNow,
                    ["IsNew"] = true,
                });
            }
            return true;
        }

        private JObject GetPlayerByCode(ServerPlayer player, JObject request)
        {
            string code = ((string)request["PlayerCode"] ?? string.Empty).Trim();
            ServerPlayer found = _players.Find(p => p.Code == code);
            if (found == null)
            {
                return Error(InvalidRequestCode);
            }
            return Answer(player, false, new JObject { ["InvitedPlayer"] = found.SimplePlayer(found.Friends.Contains(player) ? "Friend" : "Random") });
        }

        // the challenge the player is in (one at most): its id, time left, score and whether its prizes were claimed; a
        // claimed challenge is followed by the next, the generic ones and the raffles taking turns
        public const int ChallengePointsPerAttack = 10;

        private static string ChallengeId(ServerPlayer player)
        {
            return "challenge_" + player.ChallengeNumber;
        }

        private static long ChallengeSecondsLeft(ServerPlayer player)
        {
            return Math.Max(0, (long)(player.ChallengeEnd.Value - DateTime.UtcNow).TotalSeconds);
        }

        private static JObject GetChallenges(ServerPlayer player, JObject request)
        {
            var challenges = new JArray();
            if (player.ChallengeEnd.HasValue)
            {
                challenges.Add(new JObject
                {
                    ["ChallengeId"] = ChallengeId(player),
                    ["ChallengeName"] = player.ChallengeNumber % 2 == 0 ? "Raffle" : "Attack Challenge",
                    ["RemaningTimeInSec"] = ChallengeSecondsLeft(player),
                    ["PlayerScore"] = player.ChallengeScore,
                    ["IsChallengeClaimed"] = false,
                    ["ShowTimerBeforeChallengeEndedInSec"] = 3600,
                    ["ChallengeDynamicData"] = new JObject
                    {
                        ["AssetBundleId"] = ChallengeId(player), ["AssetBundleVersion"] = 1, ["ChallengeType"] = player.ChallengeNumber % 2 == 0 ? "Raffle" : "Generic",
                    },
                });
            }
            return Answer(player, false, new JObject { ["Challenges"] = challenges });
        }

        private static JObject GetChallenge(ServerPlayer player, JObject request)
        {
            if (!player.ChallengeEnd.HasValue || (string)request["ChallengeId"] != ChallengeId(player))
            {
                return Error(InvalidRequestCode);
            }
            return Answer(player, false, new JObject
            {
                ["ChallengeId"] = ChallengeId(player),
                ["PlayerScore"] = player.ChallengeScore,
                ["RemaningTimeInSec"] = ChallengeSecondsLeft(player),
                ["ChallengePositionPrize"] = PrizeTiers(1),
                ["GiftInformation"] = new JObject { ["EndedTournamentPrize"] = EndedPrize(player.ChallengeEnd, false, player.ChallengeScore, 1) },
            });
        }

        // the prize tiers of an event (the tournament's pay twice as much): the score each needs (taking part is enough for
        // the first) and its gifts
        private static readonly (string Name, long Score, long Cash, long Spins)[] Tiers =
        {
            ("Bronze", 0, 10000, 0), ("Silver", ChallengePointsPerAttack, 50000, 10), ("Gold", 5 * ChallengePointsPerAttack, 150000, 25),
        };

        private static JArray PrizeTiers(int factor)
        {
            var tiers = new JArray();
            for (int i = Tiers.Length - 1; i >= 0; i--)
            {
                tiers.Add(new JObject
                {
                    ["Name"] = Tiers[i].Name,
                    ["PositionOperator"] = "GreaterThanOrEqual",
                    ["PositionOperatorValue1"] = Tiers[i].Score,
                    ["GiftValuablesAmount"] = Gifts(Tiers[i].Cash * factor, Tiers[i].Spins * factor),
                });
            }
            return tiers;
        }

        private static JArray Gifts(long cash, long spins)
        {
            var gifts = new JArray(new JObject { ["Valuable"] = "Cash", ["Amount"] = cash });
            if (spins > 0) gifts.Add(new JObject { ["Valuable"] = "Spins", ["Amount"] = spins });
            return gifts;
        }

        /// <summary>The gifts of the highest tier a score reached in an ended, unclaimed event (none otherwise).</summary>
        private static JArray EndedPrize(DateTime? end, bool claimed, long score, int factor)
        {
            if (!end.HasValue || end > DateTime.UtcNow || claimed) return new JArray();
            for (int i = Tiers.Length - 1; i >= 0; i--)
            {
                if (score >= Tiers[i].Score) return Gifts(Tiers[i].Cash * factor, Tiers[i].Spins * factor);
            }
            return new JArray();
        }

        /// <summary>Credits an ended event's prize; false when there is none to claim (still running or claimed).</summary>
        private static bool CreditEndedPrize(ServerPlayer player, DateTime? end, bool claimed, long score, int factor)
        {
            if (!end.HasValue || end > DateTime.UtcNow || claimed) return false;
            foreach (JObject gift in EndedPrize(end, false, score, factor))
            {
                if ((string)gift["Valuable"] == "Cash") player.Cash += (long)gift["Amount"]; else player.Spins += (int)gift["Amount"];
            }
            return true;
        }

        private JObject ClaimChallenge(ServerPlayer player, JObject request)
        {
            if ((string)request["ChallengeId"] != ChallengeId(player) || !CreditEndedPrize(player, player.ChallengeEnd, false, player.ChallengeScore, 1))
            {
                return Error(InvalidRequestCode);
            }
            // the next challenge starts
            player.ChallengeNumber++;
            player.ChallengeScore = 0;
            player.ChallengeEnd = DateTime.UtcNow.AddSeconds(player.EventSeconds);
            return Answer(player, true, new JObject());
        }

        public const string TournamentId = "tournament_1";
        public const int TournamentPointsPerAttack = 10;

        private static JObject GetTournaments(ServerPlayer player, JObject request)
        {
            var tournaments = new JArray();
            if (player.TournamentEnd.HasValue)
            {
                tournaments.Add(new JObject
                {
                    ["TournamentId"] = TournamentId,
                    ["Description"] = "Skull Tournament",
                    ["RemaningTimeInSec"] = Math.Max(0, (long)(player.TournamentEnd.Value - DateTime.UtcNow).TotalSeconds),
                    ["IsTournamentClaimed"] = player.TournamentClaimed,
                    ["ShowTimerBeforeTournamentEndedInSec"] = 3600,
                    ["TournamentDynamicData"] = new JObject { ["AssetBundleId"] = TournamentId, ["AssetBundleVer"] = 1, ["TournamentActions"] = new JArray() },
                    ["LeaderboardStatus"] = new JObject { ["LeaderboardId"] = TournamentId + "_lb", ["PlayerScore"] = player.TournamentScore },
                });
            }
            return Answer(player, false, new JObject { ["Tournaments"] = tournaments });
        }

        /// <summary>The tournament's leaderboard: its players by score, its prize tiers and the player's prize once it ended.</summary>
        private JObject GetTournamentLeaderboard(ServerPlayer player, JObject request)
        {
            if (!player.TournamentEnd.HasValue || (string)request["TournamentId"] != TournamentId)
            {
                return Error(InvalidRequestCode);
            }
            var ranked = _players.FindAll(p => p.TournamentEnd.HasValue);
            ranked.Sort((a, b) => b.TournamentScore.CompareTo(a.TournamentScore));
            var positions = new JArray();
            foreach (ServerPlayer p in ranked)
            {
                positions.Add(new JObject { ["PlayerId"] = p.Key, ["PlayerName"] = p.Name, ["Score"] = p.TournamentScore, ["Avatar"] = p.PirateAvatar });
            }
            return Answer(player, false, new JObject
            {
                ["TournamentId"] = TournamentId,
                ["PlayerScore"] = player.TournamentScore,
                ["RemaningTimeInSec"] = Math.Max(0, (long)(player.TournamentEnd.Value - DateTime.UtcNow).TotalSeconds),
                ["Leaderboard"] = new JObject { ["LeaderboardId"] = TournamentId + "_lb", ["Positions"] = positions, ["LeaderBoardPositionPrize"] = PrizeTiers(2) },
                ["GiftInformation"] = new JObject { ["EndedTournamentPrize"] = EndedPrize(player.TournamentEnd, player.TournamentClaimed, player.TournamentScore, 2) },
            });
        }

        private static JObject ClaimTournament(ServerPlayer player, JObject request)
        {
            if ((string)request["TournamentId"] != TournamentId || !CreditEndedPrize(player, player.TournamentEnd, player.TournamentClaimed, player.TournamentScore, 2))
            {
                return Error(InvalidRequestCode);
            }
            player.TournamentClaimed = true;
            return Answer(player, true, new JObject());
        }

        // the timed powerups the store sells, each with the seconds the player has left of it
        private static JObject GetPowerups(ServerPlayer player, JObject request)
        {
            return Answer(player, false, new JObject
            {
                ["CashMultiplierPowerup"] = TimedPowerup(player, "CashMultiplierPowerup", "Cash Multiplier", "powerup_cashmultiplier", 0, "Multiplier", 2),
                ["MinersSpeedPowerup"] = new JObject
                {
                    ["PowerupName"] = "Faster Miners", ["Description"] = "Faster Miners", ["PremiumItemID"] = "powerup_fasterminers",
                    ["IndexAtStore"] = 4, ["Multiplier"] = 2f, ["IsActive"] = false,
                },
                ["SpinBarCapPowerup"] = TimedPowerup(player, "SpinBarCapPowerup", "Spin Cap", "powerup_spincap", 1, "Cap", 2 * MaxSpins),
                ["SpinsRegenerationPowerup"] = TimedPowerup(player, "SpinsRegenerationPowerup", "Spins Regeneration", "powerup_spinregen", 2, "SpinsToAdd", SpinTickAmount),
                ["DoubleHitPowerup"] = TimedPowerup(player, "DoubleHitPowerup", "Double Hit", "powerup_doublehit", 3, "DoubleCashOnAttack", player.DoubleHit),
            });
        }

        private static JObject TimedPowerup(ServerPlayer player, string field, string name, string premiumItemId, int index, string valueName, JToken value)
        {
            DateTime end;
            int remaining = player.PowerupEnds.TryGetValue(field, out end) ? Math.Max(0, (int)(end - DateTime.UtcNow).TotalSeconds) : 0;
            return new JObject
            {
                ["PowerupName"] = name,
                ["Description"] = name,
                ["PremiumItemID"] = premiumItemId,
                ["IndexAtStore"] = index,
                ["DurationInSeconds"] = 3600,
                ["RemainingSeconds"] = remaining,
                [valueName] = value,
            };
        }

        private JObject GetLeaderboard(ServerPlayer player, JObject request)
        {
            var ranked = new List<ServerPlayer>(_players);
            ranked.Sort((a, b) => b.RankPoints.CompareTo(a.RankPoints));
            var global = new JArray();
            foreach (ServerPlayer p in ranked) global.Add(p.SimplePlayer(p == player ? "Me" : "Random"));

            var friendsRanked = ranked.FindAll(p => p == player || player.Friends.Contains(p));
            var friendScores = new JArray();
            foreach (ServerPlayer p in friendsRanked) friendScores.Add(p.SimplePlayer(p == player ? "Me" : "Friend"));

            return Answer(player, false, new JObject
            {
                ["GlobalHighScores"] = global,
                ["FriendScores"] = friendScores,
                ["LeaderboardPosition"] = new JObject
                {
                    ["FriendsPosition"] = friendsRanked.IndexOf(player),
                    ["GlobalPosition"] = ranked.IndexOf(player),
                },
            });
        }

        // the gift box a player sends his maties (once a day each): a slot machine coin
        private const string GiftBoxId = "SlotCoin";

        private JObject GetGiftData(ServerPlayer player, JObject request)
        {
            var sentTo = new JArray();
            foreach (ServerPlayer friend in player.Friends)
            {
                if (player.SentGiftToday(friend, DateTime.UtcNow)) sentTo.Add(new JObject { ["PlayerId"] = friend.Key });
            }
            return Answer(player, false, new JObject
            {
                ["GiftBoxes"] = new JArray(new JObject
                {
                    ["Id"] = GiftBoxId,
                    ["ImageURL"] = string.Empty,
                    ["Title"] = "Slot coin",
                    ["Description"] = "A slot machine coin for a matie",
                }),
                ["AlreadySentGiftTo"] = sentTo,
            });
        }

        private JObject SendGiftBox(ServerPlayer player, JObject request)
        {
            DateTime now = DateTime.UtcNow;
            var receivers = new List<ServerPlayer>();
            foreach (JToken to in (JArray)request["Players"] ?? new JArray())
            {
                ServerPlayer friend = Find((string)to["PlayerId"]);
                if (friend == null || !player.Friends.Contains(friend) || player.SentGiftToday(friend, now)) return Error(InvalidRequestCode);
                receivers.Add(friend);
            }
            if ((string)request["GiftBoxId"] != GiftBoxId || receivers.Count == 0)
            {
                return Error(InvalidRequestCode);
            }
            foreach (ServerPlayer friend in receivers)
            {
                player.GiftsSentTo[friend.Key] = now;
                GiveGift(player, friend, "SlotCoin");
            }
            return Answer(player, false, new JObject());
        }

        /// <summary>The pirates' rule: each pirate matie (a player who never logs in) sends the player a gift a day, a shield
        /// while the player's shields aren't full, else a slot machine coin.</summary>
        private void SendFriendsGifts(ServerPlayer player, DateTime now)
        {
            foreach (ServerPlayer friend in player.Friends)
            {
                if (friend.SessionToken == null && !friend.SentGiftToday(player, now))
                {
                    friend.GiftsSentTo[player.Key] = now;
                    GiveGift(friend, player, player.Shields < 3 ? "Shield" : "SlotCoin");
                }
            }
        }

        private JObject GetGifts(ServerPlayer player, JObject request)
        {
            var gifts = new JArray();
            foreach (JObject gift in player.Gifts)
            {
                if (!(bool)gift["IsClaimed"]) gifts.Add(gift);
            }
            return Answer(player, false, new JObject { ["Gifts"] = gifts });
        }

        private JObject ClaimGift(ServerPlayer player, JObject request)
        {
            string giftId = (string)request["GiftId"];
            JObject gift = player.Gifts.Find(g => (string)g["GiftId"] == giftId && !(bool)g["IsClaimed"]);
            if (gift == null)
            {
                return Error(InvalidRequestCode);
            }

            gift["IsClaimed"] = true;
            foreach (JObject valuable in (JArray)gift["Valuables"])
            {
                int amount = (int)valuable["Amount"];
                switch ((string)valuable["Valuable"])
                {
                    case "Cash": player.Cash += amount; break;
                    case "Spins": player.Spins += amount; break;
                    case "Shield": player.Shields = Math.Min(3, player.Shields + amount); break;
                    case "SlotCoin": player.SlotSpinTokens += amount; break;
                }
            }
            return Answer(player, true, new JObject { ["GiftId"] = giftId });
        }

        private JObject SendFourthShield(ServerPlayer player, JObject request)
        {
            // a fourth shield: the player's shields are full, and it goes to one of his maties
            ServerPlayer receiver = Find((string)request["PlayerId"]);
            if (receiver == null || !player.Friends.Contains(receiver) || player.Shields < 3)
            {
                return Error(InvalidRequestCode);
            }

            GiveGift(player, receiver, "Shield");
            return Answer(player, false, new JObject());
        }

        private static void GiveGift(ServerPlayer player, ServerPlayer receiver, string valuable)
        {
            receiver.Gifts.Add(new JObject
            {
                ["GiftId"] = NewId(),
                ["Status"] = "New",
                ["From"] = new JObject { ["PlayerId"] = player.Key },
                ["Source"] = "Player",
                ["ExpiresInSecs"] = 7 * 24 * 3600,
                ["Valuables"] = new JArray(new JObject { ["Valuable"] = valuable, ["Amount"] = 1 }),
                ["IsClaimed"] = false,
            });
        }

        /// <summary>The treasure chest opens, once ready (enough slot spins since it last opened), for cash.</summary>
        private JObject OpenChest(ServerPlayer player, JObject request)
        {
            if (player.FreeSlotSpins < ChestOpenSlotSpins)
            {
                return Error(InvalidRequestCode);
            }
            player.FreeSlotSpins = 0;
            long wonAmount = 1000L * player.IslandLevel * _random.Next(5, 21);
            player.Cash += wonAmount;
            return Answer(player, true, new JObject { ["WonAmount"] = wonAmount });
        }

        /// <summary>The island shop's prices of an island level: each item's first level, each next level costing 1.5 times more.</summary>
        private static JObject ShopPrices(int level)
        {
            var prices = new JArray();
            for (int item = 0; item < ServerPlayer.ItemNames.Length; item++) prices.Add(ItemBasePrice(level, item));
            return new JObject { ["BasePrices"] = prices, ["PriceSteps"] = new JArray(1.5f, 1.5f, 1.5f, 1.5f, 1.5f) };
        }

        private static long ItemBasePrice(int level, int item)
        {
            return (1000L + 250L * item) * level;
        }

        /// <summary>The price of an item's next level on the player's island (a repair: half its last level's).</summary>
        private static long ItemPrice(ServerPlayer player, int item, bool repair)
        {
            double price = ItemBasePrice(player.IslandLevel, item) * Math.Pow(1.5, repair ? player.ItemLevels[item] - 1 : player.ItemLevels[item]);
            return (long)(repair ? price * 0.5 : price);
        }

        /// <summary>Builds an island item's next level or repairs it, for its price, when the player has the cash.</summary>
        private JObject BuildItem(ServerPlayer player, JObject request, bool repair)
        {
            int item = ServerPlayer.ItemIndex((string)request["ItemType"]);
            if (item < 0 || repair != player.ItemDamaged[item] || (!repair && player.ItemLevels[item] >= ServerPlayer.ItemMaxLevel))
            {
                return Error(InvalidRequestCode);
            }
            long price = ItemPrice(player, item, repair);
            if (player.Cash < price)
            {
                var refused = Answer(player, false, new JObject());
                refused["ErrorCode"] = "NotEnoughCash";
                return refused;
            }
            player.Cash -= price;
            if (repair) player.ItemDamaged[item] = false;
            else player.ItemLevels[item]++;
            return Answer(player, true, new JObject { ["CashSpent"] = price });
        }

        /// <summary>A pull of the slot machine's lever: spends a slot coin, pays cash for the island level and counts
        /// towards the treasure chest.</summary>
        private JObject SlotSpin(ServerPlayer player, JObject request)
        {
            if (player.SlotSpinTokens <= 0)
            {
                return Error(InvalidRequestCode);
            }
            player.SlotSpinTokens--;
            player.FreeSlotSpins++;
            long wonAmount = 500L * player.IslandLevel * _random.Next(1, 11);
            player.Cash += wonAmount;
            return Answer(player, true, new JObject
            {
                ["WonAmount"] = wonAmount,
                ["Result"] = 0,
                ["SlotSpinTokens"] = player.SlotSpinTokens,
                ["FreeSlotSpinsCount"] = player.FreeSlotSpins,
            });
        }

        private JObject CompleteIsland(ServerPlayer player, JObject request)
        {
            if (!player.IsIslandComplete)
            {
                return Error(InvalidRequestCode);
            }

            player.IslandLevel++;
            for (int i = 0; i < player.ItemLevels.Length; i++)
            {
                player.ItemLevels[i] = 0;
                player.ItemDamaged[i] = false;
            }
            player.RankPoints += 10;

            return Answer(player, true, new JObject
            {
                ["NewIslandShopPrice"] = ShopPrices(player.IslandLevel),
                ["BetWheelsData"] = BetWheels(player.IslandLevel),
                ["RepairItemPriceModifier"] = 0.5f,
            });
        }

        private JObject Attack(ServerPlayer player, JObject request, ServerPlayer victim)
        {
            int item = ServerPlayer.ItemIndex((string)request["ItemType"]);
            if (item < 0)
            {
                return Error(InvalidRequestCode);
            }

            string result;
            if (victim != null && victim.Shields > 0)
            {
                victim.Shields--;
                result = "Shield";
            }
            else if (victim != null && victim.ItemDamaged[item])
            {
                victim.ItemDamaged[item] = false;
                victim.ItemLevels[item] = Math.Max(0, victim.ItemLevels[item] - 1);
                result = "DestroyedItem";
            }
            else
            {
                if (victim != null) victim.ItemDamaged[item] = true;
                result = "DamagedItem";
            }
            if (victim != null)
            {
                victim.RevengeList.Remove(player);
                victim.RevengeList.Insert(0, player);
                // another's attack leaves the victim's cache index: his client stays in sync and reads it in his news
                victim.PendingNews.Add(new JObject
                {
                    ["Type"] = "Attack",
                    ["ByWhom"] = player.SimplePlayer("Random"),
                    ["AttackData"] = new JObject { ["AttackedItem"] = item, ["Result"] = result },
                    ["SecondsAgo"] = 0,
                });
            }

            // an attack earns points in the running challenge and tournament
            if (player.ChallengeEnd > DateTime.UtcNow)
            {
                player.EarnChallengePoints(ChallengeId(player), ChallengePointsPerAttack, result == "Shield" ? "AttackShield" : "AttackDamage");
            }
            if (player.TournamentEnd > DateTime.UtcNow)
            {
                player.TournamentScore += TournamentPointsPerAttack;
            }
            long gold = (result == "Shield" ? 10000L : 50000L) * player.IslandLevel;
            // a double hit (won by a video) doubles this attack's gold, once
            int multiplier = player.DoubleHit ? 2 : 1;
            player.DoubleHit = false;
            player.Cash += gold * multiplier;
            return Answer(player, true, new JObject
            {
                ["GoldGained"] = gold,
                ["Result"] = result,
                ["PublicID"] = victim != null ? victim.Key : NewId(),
                ["Multiplier"] = multiplier,
                ["GoldGainedMultiplied"] = gold * multiplier,
            });
        }

        /// <summary>The player's attack spent on a pirate (the wheel's pick, a friend or one to take revenge on).</summary>
        private JObject AttackSpin(ServerPlayer player, JObject request, ServerPlayer victim)
        {
            if (victim == null)
            {
                return Error(InvalidRequestCode);
            }
            player.AttackTarget = null;
            return Attack(player, request, victim);
        }

        private ServerPlayer RandomOther(ServerPlayer player)
        {
            var others = OtherPlayers(player, 1);
            return others[_random.Next(others.Count)];
        }

        private static ServerPlayer Revenge(ServerPlayer player, int index)
        {
            return index >= 0 && index < player.RevengeList.Count ? player.RevengeList[index] : null;
        }

        // the rewarded videos a player may claim a prize for
        private const int VideoBonuses = 5;

        private const int DoubleHitPlacement = 2;

        // the pirate avatars a video's chest may hold
        private static readonly string[] ChestAvatars = { "2_common_pirate_avatar", "3_common_pirate_avatar", "4_common_pirate_avatar" };

        /// <summary>A watched video's wooden chest (a double hit for the double hit's video), while the player has videos
        /// left: every second one a pirate avatar he has not got yet (while there is one), else cash for the island level.</summary>
        private JObject VideoBonusClaim(ServerPlayer player, JObject request)
        {
            // the double hit's video (placement DoubleHitPowerupRV) wins the double hit for the next attack
            if ((int?)request["PlacementType"] == DoubleHitPlacement)
            {
                player.DoubleHit = true;
                return Answer(player, true, new JObject { ["RemainingVideoBonuses"] = VideoBonuses - player.VideosWatched, ["PlacementType"] = request["PlacementType"] });
            }
            if (player.VideosWatched >= VideoBonuses)
            {
                return Error(InvalidRequestCode);
            }

            player.VideosWatched++;
            string avatar = player.VideosWatched % 2 == 0 ? Array.Find(ChestAvatars, a => a != player.PirateAvatar && !player.Avatars.Contains(a)) : null;
            if (avatar != null)
            {
                player.Avatars.Add(avatar);
                return Answer(player, true, new JObject
                {
                    ["RemainingVideoBonuses"] = VideoBonuses - player.VideosWatched,
                    ["Prize"] = new JObject { ["PrizeType"] = 6, ["BuyChestResponse"] = new JObject { ["ErrorCode"] = "OK", ["IsNew"] = true, ["PirateAvatar"] = avatar } },
                    ["TotalVideosWatched"] = player.VideosWatched,
                    ["PlacementType"] = request["PlacementType"],
                });
            }
            long cash = 5000L * player.IslandLevel;
            player.Cash += cash;
            return Answer(player, true, new JObject
            {
                ["RemainingVideoBonuses"] = VideoBonuses - player.VideosWatched,
                ["Prize"] = new JObject { ["PrizeType"] = 1, ["Amount"] = cash, ["TotalReceived"] = cash },
                ["TotalVideosWatched"] = player.VideosWatched,
                ["PlacementType"] = request["PlacementType"],
            });
        }

        /// <summary>A pick-until-fail game of 15 eggs: picks run until 3 fails or 10 wins, the rest stay hidden.</summary>
        private JObject NewPickUntilFail(ServerPlayer player)
        {
            var picks = new JArray();
            var remaining = new JArray();
            int fails = 0, wins = 0;
            long prize = 0;
            for (int i = 0; i < 15; i++)
            {
                bool isWin = i == 0 || _random.Next(3) > 0; // every game pays something: the first pick wins
                long amount = isWin ? 1000L * player.IslandLevel * _random.Next(1, 6) : 0;
                var egg = new JObject { ["IsWin"] = isWin, ["PrizeAmount"] = amount };
                if (fails >= 3 || wins >= 10)
                {
                    remaining.Add(egg);
                    continue;
                }
                picks.Add(egg);
                prize += amount;
                if (isWin) wins++; else fails++;
            }
            int multiplier = 1;
            return new JObject
            {
                ["Multiplier"] = multiplier,
                ["Picks"] = picks,
                ["Remaining"] = remaining,
                ["PrizeAmount"] = prize,
                ["MultipliedPrizeAmount"] = prize * multiplier,
            };
        }

        /// <summary>Pays the offered pick-until-fail game's prize, once.</summary>
        private JObject ClaimMiniGamePickUntilFail(ServerPlayer player, JObject request)
        {
            if (player.PickUntilFail == null)
            {
                return Error(InvalidRequestCode);
            }
            player.Cash += (long)player.PickUntilFail["MultipliedPrizeAmount"];
            player.PickUntilFail = null;
            return Answer(player, true, new JObject());
        }

        /// <summary>Opens the 3-chests gift a purchase earned: one chest's reward is paid, the two missed are shown.</summary>
        private JObject GetAndClaimMiniGameAfterPurchase(ServerPlayer player, JObject request)
        {
            if (player.MgapStatus != "UnClaimed")
            {
                return Answer(player, false, new JObject { ["MgapStatus"] = player.MgapStatus });
            }

            var chests = new List<JObject>
            {
                new JObject { ["Valuable"] = new JObject { ["Type"] = "Cash", ["Amount"] = 50000L * player.IslandLevel } },
                new JObject { ["Valuable"] = new JObject { ["Type"] = "Spins", ["Amount"] = 25 } },
                new JObject { ["Valuable"] = new JObject { ["Type"] = "Cash", ["Amount"] = 20000L * player.IslandLevel } },
            };
            JObject prize = chests[_random.Next(chests.Count)];
            chests.Remove(prize);
            long amount = (long)prize["Valuable"]["Amount"];
            if ((string)prize["Valuable"]["Type"] == "Cash") player.Cash += amount; else player.Spins += (int)amount;
            player.MgapStatus = "Claimed";
            return Answer(player, true, new JObject
            {
                ["MgapStatus"] = player.MgapStatus,
                ["ChestsRewards"] = new JObject { ["PrizeChest"] = prize, ["RemainingChestRewards"] = new JArray(chests[0], chests[1]) },
            });
        }

        /// <summary>The campaigns, one of each popup type the game acts on, with the server's content and button images.</summary>
        private List<JObject> Campaigns()
        {
            var campaigns = new List<JObject>();
            var extraData = new Dictionary<string, string>
            {
                ["Redirect"] = "https://example.org/pirate-kings", ["InAppPurchase"] = "spins_250", ["SpecialBundleSale"] = "bundle_promo",
                ["CashStore"] = "", ["SpinStore"] = "", ["Powerups"] = "", ["Challenge"] = "", ["Tournament"] = "", ["Gifts"] = "", ["ClosePopup"] = "",
            };
            foreach (var type in extraData)
            {
                campaigns.Add(new JObject
                {
                    ["PromotionId"] = "promo_" + type.Key.ToLowerInvariant(),
                    ["PromotionalPopupType"] = type.Key,
                    ["ExtraData"] = type.Value,
                    ["ContentImageURL"] = Address + "/PromoImages/content.png",
                    ["ActionButtonImageURL"] = Address + "/PromoImages/button.png",
                    ["PromoPopupBundleOffer"] = type.Key == "SpecialBundleSale" ? Bundle("bundle_promo", 100000, 50) : null,
                });
            }
            return campaigns;
        }

        /// <summary>From his second login on, a player is offered the campaigns in turn: each login the next one as popup A,
        /// the one after it as popup B (none on his first login).</summary>
        private JObject GetPromoPopupsList(ServerPlayer player, JObject request)
        {
            int turn = player.SessionNumber - 2;
            bool offered = turn >= 0 && PromoCampaigns.Count > 0;
            return Answer(player, false, new JObject
            {
                ["PopupA"] = offered ? PromoCampaigns[turn % PromoCampaigns.Count] : null,
                ["PopupB"] = offered && PromoCampaigns.Count > 1 ? PromoCampaigns[(turn + 1) % PromoCampaigns.Count] : null,
            });
        }

        /// <summary>Checks a store receipt: only receipts registered as paid pass, each only once and only for the product
        /// it names; the item bought is credited (a store item also earns the 3-chests gift) and a store item bought
        /// below its upsale names the upsale.</summary>
        private JObject Purchase(ServerPlayer player, JObject request, string receipt)
        {
            string code;
            bool changed = false;
            string itemId = (string)request["ItemId"];
            JObject item = CatalogueItem(itemId);
            string upsaleId = null;
            if (string.IsNullOrEmpty(receipt) || !_paidReceipts.Contains(receipt) || item == null || ReceiptProduct(receipt) != (string)item["ExternalId"])
            {
                code = "TransactionIsNotValid";
            }
            else if (!_usedReceipts.Add(receipt))
            {
                code = "ReceiptAlreadyUsed";
            }
            else
            {
                code = "OK";
                changed = true;
                Credit(player, item);
                if ((string)item["MgapType"] == "MGAP_3chests")
                {
                    player.MgapStatus = "UnClaimed";
                    upsaleId = (string)item["Type"] == "Cash" ? "cash_500000" : "spins_600";
                }
            }

            return Answer(player, changed, new JObject
            {
                ["PremiumItemId"] = itemId,
                ["PackageName"] = request["PackageName"],
                ["TransactionId"] = request["TransactionId"],
                ["UpsaleId"] = upsaleId,
                ["ResponseCode"] = code,
            });
        }

        private static readonly Dictionary<string, string> PowerupFields = new Dictionary<string, string>
        {
            ["powerup_cashmultiplier"] = "CashMultiplierPowerup", ["powerup_spincap"] = "SpinBarCapPowerup",
            ["powerup_spinregen"] = "SpinsRegenerationPowerup", ["powerup_doublehit"] = "DoubleHitPowerup",
        };

        /// <summary>The item of that id the server sells: a package's item or a bundle (the special offer, a campaign's).</summary>
        private JObject CatalogueItem(string id)
        {
            var packages = new[] { SpinsPackage(), CashPackage(), PowerupsPackage(), OneItemPackage("SlotSpins", 10, 0.99f), OneItemPackage("Cash", 500000, 9.99f), OneItemPackage("Spins", 600, 9.99f) };
            foreach (var package in packages)
            {
                foreach (JObject item in (JArray)package["Items"])
                {
                    if ((string)item["ID"] == id) return item;
                }
            }
            var bundles = PromoCampaigns.Select(c => c["PromoPopupBundleOffer"] as JObject).Concat(new[] { SpecialOfferPremiumPackage });
            return bundles.FirstOrDefault(b => b != null && (string)b["PremiumItemID"] == id);
        }

        private static string ReceiptProduct(string receipt)
        {
            try { return (string)JObject.Parse(receipt)["productId"]; }
            catch (Newtonsoft.Json.JsonException) { return null; }
        }

        /// <summary>Credits an item bought: its cash, spins, slot coins or an hour more of its powerup; a bundle's items.</summary>
        private void Credit(ServerPlayer player, JObject item)
        {
            int amount = (int?)item["Amount"] ?? 0;
            switch ((string)item["Type"])
            {
                case "Cash": player.Cash += amount; break;
                case "Spins": player.Spins += amount; break;
                case "SlotSpins": player.SlotSpinTokens += amount; break;
                case "Powerup":
                    string field;
                    if (PowerupFields.TryGetValue((string)item["ID"], out field))
                    {
                        DateTime end;
                        DateTime from = player.PowerupEnds.TryGetValue(field, out end) && end > DateTime.UtcNow ? end : DateTime.UtcNow;
                        player.PowerupEnds[field] = from.AddSeconds(3600);
                    }
                    break;
            }
            if (item["BundleItems"] == null) return;
            foreach (JObject bundleItem in (JArray)item["BundleItems"])
            {
                if ((string)bundleItem["Valuable"] == "Cash") player.Cash += (long)bundleItem["Amount"];
                if ((string)bundleItem["Valuable"] == "Spins") player.Spins += (int)bundleItem["Amount"];
            }
            if (item == SpecialOfferPremiumPackage) player.BoughtSpecialOffer = true;
        }

        /// <summary>The wheel's segments (type, x1 amount) of an island level: on the whole a spin pays back less than its
        /// cost in spins, so a playing player runs out.</summary>
        private static readonly Func<int, (string Type, long Amount)[]> WheelSegments = level => new (string, long)[]
        {
            ("Cash", 1000L * level), ("Spins", 3), ("Cash", 5000L * level), ("Shield", 1),
            ("Attack", 1), ("Cash", 2000L * level), ("Cash", 10000L * level), ("Steal", 1),
        };

        /// <summary>The bet wheels of an island level: bets x1 up to x(level + 1), each costing its multiplier in spins.</summary>
        private static JObject BetWheels(int level)
        {
            var bets = new JArray();
            for (int multiplier = 1; multiplier <= level + 1; multiplier++)
            {
                bets.Add(new JObject { ["Multiplier"] = multiplier, ["SpinsCost"] = multiplier });
            }
            var segments = new JArray();
            foreach (var segment in WheelSegments(level))
            {
                segments.Add(new JObject { ["EconomyType"] = segment.Type, ["Parameter1"] = segment.Amount });
            }
            return new JObject { ["Bets"] = bets, ["Segments"] = segments };
        }

        /// <summary>A spin at a bet the island allows: takes its spins, picks a segment and credits its reward times the bet.</summary>
        private JObject SpinWheel(ServerPlayer player, JObject request)
        {
            int multiplier = (int?)request["Multiplier"] ?? 1;
            if (multiplier < 1 || multiplier > player.IslandLevel + 1 || player.Spins < multiplier)
            {
                return Error(InvalidRequestCode);
            }

            player.Spins -= multiplier;
            player.TotalSpins++;
            if (player.TotalSpins % SpinsBetweenStrikes == 0)
            {
                StrikeBack(player);
            }

            var segments = WheelSegments(player.IslandLevel);
            int result = NextSegmentType != null ? Array.FindIndex(segments, s => s.Type == NextSegmentType) : _random.Next(segments.Length);
            long amount = segments[result].Amount * multiplier;
            switch (segments[result].Type)
            {
                case "Cash": player.Cash += amount; break;
                case "Spins": player.Spins += (int)amount; break;
                case "Shield": player.Shields = (int)Math.Min(3, player.Shields + amount); break;
                case "Steal": player.StealMultiplier = multiplier; break;
            }
            var answer = new JObject { ["Result"] = result };
            if (segments[result].Type == "Attack")
            {
                // a random pirate to attack, another player (a new one when the player is alone)
                ServerPlayer target = player.AttackTarget = RandomOther(player);
                answer["RandomAttackTarget"] = target.SimplePlayer("Random");
                answer["RandomAttackIsland"] = target.Island();
                answer["RevengeList"] = new JArray(player.RevengeList.ConvertAll(p => p.SimplePlayer("Revenge")));
            }
            // the pick-until-fail game: a spin past the player's first twenty teases it by a chance of one in eight, the next offers it
            if (player.PickUntilFailTeased)
            {
                player.PickUntilFailTeased = false;
                answer["MgpufData"] = new JObject { ["IsTeaser"] = false, ["MgpufInfo"] = player.PickUntilFail = NewPickUntilFail(player) };
            }
            else if (player.PickUntilFail == null && player.TotalSpins > 20 && _random.Next(8) == 0)
            {
                player.PickUntilFailTeased = true;
                answer["MgpufData"] = new JObject { ["IsTeaser"] = true };
            }
            return Answer(player, true, answer);
        }

        // now and then (every so many spins of a player) another pirate attacks or robs him: the news comes in the answer
        private const int SpinsBetweenStrikes = 10;

        /// <summary>Another pirate attacks one of the player's built island items (or breaks a shield; an island with none
        /// built loses nothing), or, every other time, robs him of a tenth of his cash.</summary>
        private void StrikeBack(ServerPlayer player)
        {
            ServerPlayer other = RandomOther(player);
            if (player.TotalSpins / SpinsBetweenStrikes % 2 == 1)
            {
                var built = Array.FindAll(ServerPlayer.ItemNames, name => player.ItemLevels[ServerPlayer.ItemIndex(name)] > 0);
                if (built.Length > 0) Attack(other, new JObject { ["ItemType"] = built[_random.Next(built.Length)] }, player);
            }
            else
            {
                Steal(other.Key, player.Key, player.Cash / 10);
            }
        }

        /// <summary>The attack or steal spin the player has yet to spend (a disconnection came between), as its spin's answer.</summary>
        private static JObject StoredAttackOrSteal(ServerPlayer player)
        {
            var segments = WheelSegments(player.IslandLevel);
            if (player.AttackTarget != null)
            {
                return new JObject
                {
                    ["Result"] = Array.FindIndex(segments, s => s.Type == "Attack"),
                    ["RandomAttackTarget"] = player.AttackTarget.SimplePlayer("Random"),
                    ["RandomAttackIsland"] = player.AttackTarget.Island(),
                    ["RevengeList"] = new JArray(player.RevengeList.ConvertAll(p => p.SimplePlayer("Revenge"))),
                };
            }
            return player.StealMultiplier > 0 ? new JObject { ["Result"] = Array.FindIndex(segments, s => s.Type == "Steal") } : null;
        }

        /// <summary>The players other than this one, at least that many: new players make up the count.</summary>
        private List<ServerPlayer> OtherPlayers(ServerPlayer player, int atLeast)
        {
            var others = _players.FindAll(p => p != player);
            while (others.Count < atLeast) others.Add(NewPlayer(null, null, DateTime.UtcNow));
            return others;
        }

        // the islands of the steal screen
        private const int StealIslands = 3;

        /// <summary>A steal spin's pick among the steal screen's islands: the richest other player (the Cash King) and
        /// random others; the picked island's owner is robbed of a quarter of his cash times the spin's bet.</summary>
        private JObject Steal(ServerPlayer player, JObject request)
        {
            int index = (int?)request["StealIndex"] ?? -1;
            if (player.StealMultiplier == 0 || index < 0 || index >= StealIslands)
            {
                return Error(InvalidRequestCode);
            }

            var others = OtherPlayers(player, StealIslands);
            ServerPlayer king = others[0];
            foreach (ServerPlayer other in others) if (other.Cash > king.Cash) king = other;
            others.Remove(king);
            var islands = new List<ServerPlayer>();
            while (islands.Count < StealIslands - 1)
            {
                ServerPlayer other = others[_random.Next(others.Count)];
                others.Remove(other);
                islands.Add(other);
            }
            islands.Insert(_random.Next(StealIslands), king);

            var identities = new JArray();
            var cash = new JArray();
            foreach (ServerPlayer island in islands)
            {
                identities.Add(island.SimplePlayer("Random"));
                cash.Add(island.Cash);
            }
            ServerPlayer victim = islands[index];
            int multiplier = player.StealMultiplier;
            player.StealMultiplier = 0;
            long stolen = victim.Cash / 4;
            long multiplied = Math.Min(victim.Cash, stolen * multiplier);
            Steal(player.Key, victim.Key, multiplied);
            return Answer(player, true, new JObject
            {
                ["IslandIdentities"] = identities,
                ["CashAmounts"] = cash,
                ["StolenAmount"] = stolen,
                ["CashKingIndex"] = islands.IndexOf(king),
                ["PublicID"] = victim.Number.ToString(),
                ["Multiplier"] = multiplier,
                ["StolenAmountMultiplied"] = multiplied,
            });
        }

        #endregion
    }
}
