using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GameServerStandIn;
using JellyTools;
using PirateKings.Assets.Scripts.GUI.TopWoodBar;
using PirateKings.Framework.DataTypes;
using PirateKings.Framework.Services;
using PirateKings.Framework.Signals.Popups;
using PirateKings.Framework.Views.FriendsConnector;
using PirateKings.Framework.Views.FriendsConnect;
using PirateKings.Assets.Scripts.Framework.Views.Popups;
using PirateKings.Framework.Views.Gifting;
using PirateKings.Assets.Scripts.Framework.Views.Gifting;
using PirateKings.GUI.SendShield;
using PirateKings.Host;
using PirateKings.Managers.Friends;
using PirateKings.Managers.Gifting;
using UnityEngine;
using UnityEngine.StandIn;
using Web_Service.ServerObjects.DataObjects;
using Xunit;

namespace PirateKings.Tests
{
    /// <summary>Friends ("maties"), gifts and the fourth shield, reached in the running game from its HUD and its context.</summary>
    public class FriendsAndGiftingTests : EngineTest
    {
        public FriendsAndGiftingTests()
        {
            SaveManager.LoadPlayerPrefs();
        }

        /// <summary>Starts the game as the host does and logs in as a guest; returns the player's secret key.</summary>
        private static string LogIn(GameServer server)
        {
            LoginResponse loggedIn = StartTests.LogInAsGuest(server);
            // the popup scene comes in after the login
            Engine.RunSeconds(5f);
            return loggedIn.Key;
        }

        private static T Get<T>()
        {
            return JellyServiceLocator.GameplayContext.GetInstance<T>();
        }

        /// <summary>The badge object a HUD view shows and hides (a serialized field of the scene).</summary>
        private static GameObject Badge(Object view, string field)
        {
            return (GameObject)view.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(view);
        }

        private static T Field<T>(object view, string field)
        {
            return (T)view.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(view);
        }

        [Fact]
        public void TheMatiesButtonShowsTheRequestBadgeOpensTheFriendsViewWhereRequestsAreAcceptedOrDeclinedAndAMatieRemoved()
        {
            using (var server = GameServer.Start())
            {
                string me = LogIn(server);
                string bob = server.AddPlayer("Bob");
                string carl = server.AddPlayer("Carl");
                server.AddFriendRequest(bob, me);
                server.AddFriendRequest(carl, me);
                var indicator = Object.FindObjectOfType<FriendsConnectorIndicatorView>();
                var friends = Get<IFriendsManager>();

                friends.LoadFriends();
                Assert.True(Engine.RunUntil(() => Badge(indicator, "_notificationBadge").activeSelf, 30f));

                indicator.OnClick();
                var woodBar = Get<ITopWoodBar>();
                Assert.Equal(TopWoodBarContentType.FriendsConnect, woodBar.LastContentType);
                Assert.True(woodBar.IsOpen);

                ICollection<FriendRequest> requests = null;
                friends.GetFriendRequests(r => requests = r);
                Assert.True(Engine.RunUntil(() => requests != null, 30f));

                bool? approved = null, declined = null;
                friends.ApproveFriendRequest(requests.Single(r => r.Friend.Name == "Bob").Friend, ok => approved = ok);
                friends.DeclineFriendRequest(carl, ok => declined = ok);
                Assert.True(Engine.RunUntil(() => approved != null && declined != null, 30f));
                Assert.True(approved.Value && declined.Value);
                Assert.False(server.HasFriendRequest(carl, me));
                Assert.Equal("Bob", friends.Friends.Single().Name);
                Assert.False(Badge(indicator, "_notificationBadge").activeSelf);

                // the my-maties list's delete opens the confirm popup (MyMatiesMediator); its yes removes the matie
                Get<IPopupManager>().ShowPopup(PopupNamesType.RemoveFriend, new RemoveFriendPopupData(new MyMatiesViewData(friends.Friends.Single())));
                RemoveFriendPopupView confirm = null;
                Assert.True(Engine.RunUntil(() => (confirm = Object.FindObjectOfType<RemoveFriendPopupView>()) != null, 30f));
                Engine.RunFrames(5);
                confirm.OnYesButtonClicked();
                Assert.True(Engine.RunUntil(() => server.ReceivedCalls.Contains("RemoveFriend"), 30f));
                Engine.RunFrames(30);
                Assert.Empty(friends.Friends);
                Assert.Single(server.ReceivedCalls, c => c == "RemoveFriend");
            }
        }

        [Fact]
        public void AddMatiesOpensTheInvitePopupWhereAPlayerFoundByCodeGetsARequestAndFacebookDisconnectGoesBackToThePreloader()
        {
            using (var server = GameServer.Start())
            {
                string me = LogIn(server);
                string bob = server.AddPlayer("Bob");

                Object.FindObjectOfType<AddMatiesView>().OnButtonClick();
                Assert.Equal(PopupNamesType.InviteMaties, Get<IPopupManager>().LastOpenedPopup);

                InviteMatiesPopupView invite = null;
                Assert.True(Engine.RunUntil(() => (invite = Object.FindObjectOfType<InviteMatiesPopupView>()) != null, 30f));
                Engine.RunFrames(5);
                invite.AddFriendByCodeClickedFromUI();
                InsertFriendCodePopupView byCode = null;
                Assert.True(Engine.RunUntil(() => (byCode = Object.FindObjectOfType<InsertFriendCodePopupView>()) != null, 30f));
                Engine.RunFrames(5);
                Field<UnityEngine.UI.InputField>(byCode, "_inputField").text = server.CodeOf(bob);
                byCode.SearchButtonClickedFromUI();
                Assert.True(Engine.RunUntil(() => Field<SimplePlayer>(byCode, "_invitedPlayer") != null, 30f));
                Assert.Equal("Bob", Field<SimplePlayer>(byCode, "_invitedPlayer").Name);
                byCode.SendRequestButtonClickedFromUI();

                Assert.True(Engine.RunUntil(() => server.HasFriendRequest(me, bob), 30f));

                // the Facebook disconnect popup's disconnect logs out of Facebook and takes the game back to the preloader
                Assert.Null(GameObject.Find("Preloader"));
                Get<IPopupManager>().ShowPopup(PopupNamesType.FacebookDisconnect);
                FacebookDisconnectPopupView disconnect = null;
                Assert.True(Engine.RunUntil(() => (disconnect = Object.FindObjectOfType<FacebookDisconnectPopupView>()) != null, 30f));
                Engine.RunFrames(5);
                disconnect.DisconnectButtonClicked();
                Assert.True(Engine.RunUntil(() => GameObject.Find("Preloader") != null, 30f));
            }
        }

        [Fact]
        public void TheGiftButtonShowsTheBadgeOpensTheGiftScreenListingAMatiesGiftWhoseClaimButtonCreditsTheShield()
        {
            using (var server = GameServer.Start())
            {
                string me = LogIn(server);
                string bob = server.AddPlayer("Bob");
                server.AddFriends(me, bob);
                server.AddShieldGift(bob, me);
                var indicator = Object.FindObjectOfType<GiftingIndicatorView>();
                var friends = Get<IFriendsManager>();
                friends.LoadFriends();
                Assert.True(Engine.RunUntil(() => friends.Friends.Count == 1, 30f));

                Get<IGiftingManager>().GetUserGifts(g => { });
                Assert.True(Engine.RunUntil(() => Badge(indicator, "_newGiftsBadge").activeSelf, 30f));

                // the preloader's gift data load runs on after the login
                Assert.True(Engine.RunUntil(() => JellyServiceLocator.GiftDataManager.GetGiftDataResponse != null, 30f));
                indicator.OnClick();
                // the gift screen opens on its collect tab, which lists Bob's gift
                GiftForClaimView item = null;
                Assert.True(Engine.RunUntil(() => (item = Object.FindObjectOfType<GiftForClaimView>()) != null, 30f));
                Assert.Equal("Bob", Field<TMPro.TextMeshProUGUI>(item, "_senderName").text);

                int shields = JellyServiceLocator.CkmClient.LatestPlayerImage.Shields;
                item.OnClaimButtonClicked();
                Assert.True(Engine.RunUntil(() => Field<GameObject>(item, "_claimed").activeSelf, 30f));
                Assert.Equal(0, server.UnclaimedGifts(me));
                Assert.Equal(shields + 1, JellyServiceLocator.CkmClient.LatestPlayerImage.Shields);
                Assert.True(Engine.RunUntil(() => Object.FindObjectOfType<GameManager>().Shields == shields + 1, 30f));

                // the wood bar's send button switches the screen to its send tab
                var giftsView = Object.FindObjectOfType<GiftsView>();
                Object.FindObjectOfType<PirateKings.Assets.Scripts.Framework.Views.TopWoodBar.TopWoodBarView>().ToggleButtons[0].onClick.Invoke();
                Assert.True(Engine.RunUntil(() => Field<GameObject>(giftsView, "_sendContent").activeSelf, 30f));
                Assert.False(Field<GameObject>(giftsView, "_collectContent").activeSelf);
            }
        }

        [Fact]
        public void WithShieldsFullTheTabOffersTheSendShieldPopupAndTheShieldReachesAMatie()
        {
            using (var server = GameServer.Start())
            {
                string me = LogIn(server);
                string bob = server.AddPlayer("Bob");
                server.AddFriends(me, server.AddPlayer("Anne"));
                server.AddFriends(me, bob);
                var friends = Get<IFriendsManager>();
                friends.LoadFriends();
                Assert.True(Engine.RunUntil(() => friends.Friends.Count == 2, 30f));

                JellyServiceLocator.GameplayEventBus.ReportShieldsAtMax();
                Object.FindObjectOfType<SendFourthShieldTabView>().ButtonClickedHandler();
                Assert.Equal(PopupNamesType.SendFourthShield, Get<IPopupManager>().LastOpenedPopup);
                SendShieldToFriendView popup = null;
                Assert.True(Engine.RunUntil(() => (popup = Object.FindObjectOfType<SendShieldToFriendView>()) != null, 30f));
                Engine.RunFrames(5);

                // the search narrows the list to Bob, who is picked and sent the shield
                popup.OnSearchFriendsTextChange("Bo");
                Assert.True(Engine.RunUntil(() => popup.AppliedFilter == "Bo", 30f));
                var bobItem = Field<List<ShieldGiftFriend>>(popup, "_friends").Single(f => f.IncludedInFilter("Bo"));
                Assert.Equal("Bob", bobItem.Name);
                bobItem.Select();
                popup.OnSendShieldButtonClicked();
                Assert.True(Engine.RunUntil(() => server.UnclaimedGifts(bob) == 1, 30f));
            }
        }
    }
}
