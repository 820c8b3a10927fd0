using System.Collections.Generic;
using System.Linq;
using GameServerStandIn;
using JellyTools;
using PirateKings.Assets.Scripts.Framework.Signals.FriendsConnect;
using PirateKings.Assets.Scripts.GUI.TopWoodBar;
using PirateKings.Host;
using PirateKings.Framework.Signals.Gifting;
using PirateKings.Framework.Signals.Popups;
using PirateKings.Managers.Friends;
using PirateKings.Managers.Gifting;
using UnityEngine.StandIn;
using Web_Service.ServerObjects.DataObjects;
using Xunit;

namespace PirateKings.Tests
{
    /// <summary>Friends ("maties"), gifts and the fourth shield, reached in the running game through its own context.</summary>
    public class FriendsAndGiftingTests : EngineTest
    {
        public FriendsAndGiftingTests()
        {
            SaveManager.LoadPlayerPrefs();
        }

        /// <summary>Starts the game as the host does and logs in as a guest; returns the player's secret key.</summary>
        private static string LogIn(GameServer server)
        {
            StartTests.StartGame(server);
            LoginResponse loggedIn = null;
            JellyServiceLocator.GameplayEventBus.OnLoggedIn += response => loggedIn = response;
            Assert.True(Engine.RunUntil(() => Program.TryClick("PlayAsGuestButton"), 30f));
            Assert.True(Engine.RunUntil(() => loggedIn != null, 120f));
            return loggedIn.Key;
        }

        private static T Get<T>()
        {
            return JellyServiceLocator.GameplayContext.GetInstance<T>();
        }

        [Fact]
        public void TheFriendsViewOpensAndAnAcceptedRequestMakesAMatie()
        {
            using (var server = GameServer.Start())
            {
                string me = LogIn(server);
                string bob = server.AddPlayer("Bob");
                server.AddFriendRequest(bob, me);

                Get<OpenFriendsConnectSignal>().Dispatch("Icon");
                var woodBar = Get<ITopWoodBar>();
                Assert.Equal(TopWoodBarContentType.FriendsConnect, woodBar.LastContentType);
                Assert.True(woodBar.IsOpen);

                var friends = Get<IFriendsManager>();
                ICollection<FriendRequest> requests = null;
                friends.GetFriendRequests(r => requests = r);
                Assert.True(Engine.RunUntil(() => requests != null, 30f));
                bool? approved = null;
                friends.ApproveFriendRequest(requests.Single().Friend, ok => approved = ok);
                Assert.True(Engine.RunUntil(() => approved != null, 30f));

                Assert.True(approved.Value);
                Assert.Equal("Bob", friends.Friends.Single().Name);
                Assert.Contains("ApproveFriend", server.ReceivedCalls);
            }
        }

        [Fact]
        public void AClaimedShieldGiftIsCreditedAndLeavesTheGiftList()
        {
            using (var server = GameServer.Start())
            {
                string me = LogIn(server);
                string bob = server.AddPlayer("Bob");
                server.AddShieldGift(bob, me);

                var gifting = Get<IGiftingManager>();
                List<GiftData> gifts = null;
                gifting.GetUserGifts(g => gifts = g);
                Assert.True(Engine.RunUntil(() => gifts != null, 30f));
                GiftData gift = gifts.Single();

                gifting.ClaimGift(gift.GiftId);
                Assert.True(Engine.RunUntil(() => gift.IsClaimed, 30f));

                Assert.Contains("ClaimGift", server.ReceivedCalls);
                Assert.Equal(0, server.UnclaimedGifts(me));
            }
        }

        [Fact]
        public void TheFourthShieldIsSentToAMatie()
        {
            using (var server = GameServer.Start())
            {
                LogIn(server);
                string bob = server.AddPlayer("Bob");

                Get<SendFourthShieldSignal>().Dispatch(bob);

                Assert.True(Engine.RunUntil(() => server.UnclaimedGifts(bob) == 1, 30f));
            }
        }
    }
}
