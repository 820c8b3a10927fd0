// Stand-in for the Pirate Kings game server: one player as the server keeps it (identity, session,
// valuables, island, gifts, friends and friend requests), with the JSON views of it the server puts in its responses.
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace GameServerStandIn
{
    public class ServerPlayer
    {
        public const int ItemMaxLevel = 5;
        public static readonly string[] ItemNames = { "Animal", "Artifact", "Building", "Nature", "Ship" };

        // identity; the number is the public id
        public int Number;
        public string Key;
        public string SessionToken;
        public string Udid;
        public string Gcid;
        public string Fbid;
        public string Name;
        public string PirateAvatar = "default";
        // the pirate avatars the player won
        public readonly List<string> Avatars = new List<string>();
        public string Language = "en";
        public int SessionNumber;
        public DateTime LastLogin;

        // valuables
        public long Cash;
        public int Spins;
        public int TotalSpins;
        public int Shields;
        public int RankPoints;
        public int CacheIndex;
        public DateTime NextSpinTick;
        // coins for the daily slot machine (a new player starts with a few)
        public int SlotSpinTokens = 3;
        // slot spins since the treasure chest last opened: enough of them make it ready
        public int FreeSlotSpins;
        // rewarded videos whose prize was claimed
        public int VideosWatched;
        // a double hit won by a video: the next attack's gold is doubled
        public bool DoubleHit;
        // news not yet sent to the player: the next answer carries them
        public readonly List<JObject> PendingNews = new List<JObject>();
        // the bet multiplier of the steal spin the player has yet to use (0: none)
        public int StealMultiplier;
        // the attack spin the player has yet to use: the pirate the wheel picked (null: none), and those who attacked the
        // player, whom he may take revenge on (the latest first)
        public ServerPlayer AttackTarget;
        public readonly List<ServerPlayer> RevengeList = new List<ServerPlayer>();

        // island: level and its five items (Animal, Artifact, Building, Nature, Ship)
        public int IslandLevel = 1;
        public readonly int[] ItemLevels = new int[5];
        public readonly bool[] ItemDamaged = new bool[5];

        // gifts sent to the player
        public readonly List<JObject> Gifts = new List<JObject>();

        // friends ("maties"), the time (unix ms) the list last changed, and the requests received
        // ({ From: sender's key, CreatedDate, IsNew })
        public readonly List<ServerPlayer> Friends = new List<ServerPlayer>();
        public long FriendsTimeStamp;
        public readonly List<JObject> FriendRequests = new List<JObject>();

        // the length of the events he takes part in
        public int EventSeconds;

        // the challenge the player is in (the how-manieth of his), if any
        public int ChallengeNumber = 1;
        public DateTime? ChallengeEnd;
        public long ChallengeScore;
        // challenge points earned and not yet told: the next answer's player state carries them (TournamentsData)
        public readonly List<JObject> PendingChallengePoints = new List<JObject>();

        // the tournament the player is in, if any
        public DateTime? TournamentEnd;
        public long TournamentScore;
        public bool TournamentClaimed;

        // when each timed powerup the player holds ends (by its response field)
        public readonly Dictionary<string, DateTime> PowerupEnds = new Dictionary<string, DateTime>();

        // mini games: the pick-until-fail game offered and not yet claimed ({ Multiplier, Picks, Remaining, PrizeAmount,
        // MultipliedPrizeAmount }, null if none) and the state of the 3-chests gift a purchase earns (None, UnClaimed, Claimed)
        public JObject PickUntilFail;
        // the last spin teased the pick-until-fail game: the next one offers it
        public bool PickUntilFailTeased;
        public string MgapStatus = "None";
        // the store's one-time special offer was bought (it is no longer offered)
        public bool BoughtSpecialOffer;

        // when the player last sent each receiver (by key) his daily gift
        public readonly Dictionary<string, DateTime> GiftsSentTo = new Dictionary<string, DateTime>();

        /// <summary>The code others type in to find the player: eight letters and digits.</summary>
        public string Code
        {
            get { return Key.Substring(0, 8).ToUpperInvariant(); }
        }

        /// <summary>Whether the player sent that one a gift in the last day.</summary>
        public bool SentGiftToday(ServerPlayer receiver, DateTime now)
        {
            DateTime sent;
            return GiftsSentTo.TryGetValue(receiver.Key, out sent) && now - sent < TimeSpan.FromDays(1);
        }

        public bool HasNewFriendRequest
        {
            get { return FriendRequests.Exists(r => (bool)r["IsNew"]); }
        }

        /// <summary>Marks the friends list changed (its time stamp always moves forward).</summary>
        public void FriendsChanged()
        {
            FriendsTimeStamp = Math.Max(DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(), FriendsTimeStamp + 1);
        }

        public bool HasNewGifts
        {
            get
            {
                foreach (JObject gift in Gifts)
                {
                    if (!(bool)gift["IsClaimed"]) return true;
                }
                return false;
            }
        }

        public static int ItemIndex(string itemName)
        {
            if (string.IsNullOrEmpty(itemName)) return -1;
            // the client names the items by IslandItemType (Animals, Artifacts, Building, Nature, Ships)
            for (int i = 0; i < ItemNames.Length; i++)
            {
                if (itemName.StartsWith(ItemNames[i], StringComparison.OrdinalIgnoreCase)) return i;
            }
            return -1;
        }

        public bool IsIslandComplete
        {
            get
            {
                for (int i = 0; i < ItemLevels.Length; i++)
                {
                    if (ItemLevels[i] < ItemMaxLevel || ItemDamaged[i]) return false;
                }
                return true;
            }
        }

        /// <summary>Adds the spins regenerated since the last tick, up to the maximum.</summary>
        public void RegenerateSpins(DateTime now, int maxSpins, int tickAmount, int tickSeconds)
        {
            if (Spins >= maxSpins)
            {
                NextSpinTick = now.AddSeconds(tickSeconds);
                return;
            }
            while (now >= NextSpinTick && Spins < maxSpins)
            {
                Spins = Math.Min(maxSpins, Spins + tickAmount);
                NextSpinTick = NextSpinTick.AddSeconds(tickSeconds);
            }
        }

        public JObject PlayerState()
        {
            return new JObject
            {
                ["Cash"] = Cash,
                ["Spins"] = Spins,
                ["TotalSpins"] = TotalSpins,
                ["Shields"] = Shields,
                ["RankPoints"] = RankPoints,
                ["CacheIndex"] = CacheIndex,
                ["HasNewGifts"] = HasNewGifts,
                ["HasNewFriendRequest"] = HasNewFriendRequest,
                ["TournamentsData"] = new JArray(PendingChallengePoints),
            };
        }

        /// <summary>Adds the points an action earned in the running challenge.</summary>
        public void EarnChallengePoints(string challengeId, int points, string action)
        {
            ChallengeScore += points;
            PendingChallengePoints.Add(new JObject
            {
                ["TournamentId"] = challengeId,
                ["RemaningTimeInSec"] = Math.Max(0, (long)(ChallengeEnd.Value - DateTime.UtcNow).TotalSeconds),
                ["DetailedAction"] = action,
                ["Score"] = ChallengeScore,
                ["EarnedPoints"] = points,
            });
        }

        public JObject Island()
        {
            var island = new JObject();
            for (int i = 0; i < ItemNames.Length; i++)
            {
                island[ItemNames[i]] = new JObject { ["IsDamaged"] = ItemDamaged[i], ["Level"] = ItemLevels[i] };
            }
            island["Level"] = IslandLevel;
            return island;
        }

        /// <summary>The player as others see it (leaderboards, attack targets).</summary>
        public JObject SimplePlayer(string playerType)
        {
            var player = new JObject
            {
                ["SecretKey"] = Key,
                ["PublicId"] = Number,
                ["Name"] = Name,
                ["RankPoints"] = RankPoints,
                ["IslandLevel"] = IslandLevel,
                ["PirateAvatar"] = PirateAvatar,
                ["PlayerType"] = playerType,
            };
            long fbid;
            if (long.TryParse(Fbid, out fbid)) player["FBID"] = fbid;
            return player;
        }

        public JObject MetaData()
        {
            return new JObject
            {
                ["Name"] = Name,
                ["PublicId"] = Number,
                ["RankPoints"] = RankPoints,
                ["PirateAvatar"] = PirateAvatar,
            };
        }
    }
}
