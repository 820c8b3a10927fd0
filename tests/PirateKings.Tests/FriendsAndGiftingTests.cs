/*
 * Drives the game through Program.Handle with scripted input lines such as "click X", "wait N",
 * "type Field text" and "server down"/"server up", against a GameServer started per test and
 * disposed by its using block. Results are checked against the server's records, the client
 * managers reached through JellyServiceLocator, and private fields of popup views read by
 * reflection. Most tests first log in as a guest and accept one friend request through
 * LogInAndAcceptARequest, so exactly one friend exists before the scenario starts. A false result
 * from Program.TryClick is asserted where a button must be missing or not clickable.
 */
using System.Linq;
using System.Reflection;
using GameServerStandIn;
using JellyTools;
using PirateKings.Assets.Scripts.Framework.Views.Popups;
using PirateKings.Host;
using PirateKings.Managers.Friends;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace PirateKings.Tests
{
    /// <summary>Friends ("maties"), gifts and the fourth shield, reached by the user's input lines from the HUD.</summary>
    public class FriendsAndGiftingTests : EngineTest
    {
        /// <summary>
        /// Runs after the base constructor has reset the engine and pointed its data path at this
        /// test's new folder, so the prefs loaded here come from that folder and not from an
        /// earlier test.
        /// </summary>
        public FriendsAndGiftingTests()
        {
            SaveManager.LoadPlayerPrefs();
        }

        /// <summary>
        /// Lines run one after another, and waits are lines too, so the order of the array is also
        /// the order in which game time passes.
        /// </summary>
        private static void Input(params string[] lines)
        {
            foreach (var line in lines) Program.Handle(line);
        }

        /// <summary>Logs in as a guest and accepts the request a pirate sends (REQUESTS tab, aye); returns the pirate's key.</summary>
        private static string LogInAndAcceptARequest(GameServer server, out string me)
        {
            // The login response's Key is the player's own key, handed back through me for the
            // caller's server checks.
            me = StartTests.LogInAsGuest(server).Key;
            // The script opens the friends screen, switches to the second tab, accepts with Aye
            // and then taps the ribbon; each wait gives the popup or the server call before it
            // time to finish.
            Input("wait 5", "click FriendsConnectorIndicatorView", "wait 2", "click ToggleButton1", "wait 3", "click AyeButton", "wait 3", "click RibbonButton", "wait 2");
            // Single throws unless the accept left exactly one friend, so a failed accept fails
            // the calling test here rather than later.
            return JellyServiceLocator.FriendsManager.Friends.Single().SecretKey;
        }

        private static T Field<T>(object view, string field)
        {
            // If no private instance field has that name, GetField returns null and the GetValue
            // call throws; a field of another type makes the cast throw.
            return (T)view.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(view);
        }

        [Fact]
        public void AMatieIsAddedByHisCodeWhileAnEmptyCodeOnesOwnAndAnExistingMatiesAreRefused()
        {
            using (var server = GameServer.Start())
            {
                string me;
                string pirate = LogInAndAcceptARequest(server, out me);
                string anne = server.AddPlayer("Anne");
                // The add-by-code popup is looked up once and reused for every error message
                // checked below.
                Input("click AddMatiesView", "wait 2", "click AddFriendByCodeButton", "wait 2");
                var popup = Object.FindObjectOfType<InsertFriendCodePopupView>();

                // The text after the field name is empty, so the search button cannot be tapped
                // with an empty code.
                Input("type InputField ");
                Assert.False(Program.TryClick("SearchButton"));
                // The own code is typed in lower case and is still refused as one's own.
                Input("type InputField " + server.CodeOf(me).ToLowerInvariant(), "click SearchButton", "wait 2");
                Assert.Equal("You can’t add yourself.", Field<TMPro.TextMeshProUGUI>(popup, "_errorMessage").text);
                Input("type InputField " + server.CodeOf(pirate), "click SearchButton", "wait 2");
                Assert.Equal("You are already friends.", Field<TMPro.TextMeshProUGUI>(popup, "_errorMessage").text);

                // Anne, a pirate, accepts the request at once
                Input("type InputField " + server.CodeOf(anne), "click SearchButton", "wait 2");
                // An empty error text after searching for Anne means the search found a player who
                // can be asked.
                Assert.Equal(string.Empty, Field<TMPro.TextMeshProUGUI>(popup, "_errorMessage").text);
                Input("click SendRequestButton", "wait 2");
                Assert.True(server.AreFriends(me, anne));
            }
        }

        [Fact]
        public void TheInvitePopupShowsTheOwnCodeAndItsShareButtonSharesTheLink()
        {
            using (var server = GameServer.Start())
            {
                string me = StartTests.LogInAsGuest(server).Key;
                Input("wait 5", "click AddMatiesView", "wait 2");
                string code = server.CodeOf(me);
                // The own code is shown with a dash after its fourth character, so a code
                // "ABCD1234" reads "ABCD-1234".
                Assert.Equal(code.Insert(4, "-"), Field<TMPro.TextMeshProUGUI>(Object.FindObjectOfType<InviteMatiesPopupView>(), "_myCode").text);

                Input("click WhatsAppButton", "wait 2");
                // The share is checked only by the server having received a request for the share
                // link.
                Assert.Contains("GetPlayerShareLink", server.ReceivedCalls);
            }
        }

        [Fact]
        public void TheSettingsSoundSlidersTurnTheirVolumeOffAndOnAgain()
        {
            using (var server = GameServer.Start())
            {
                StartTests.LogInAsGuest(server);
                // the settings page of the side menu
                Input("wait 5", "click SideMenuTab", "wait 1", "click SettingsButton", "wait 1");

                // One click on each slider brings its volume to 0; a second click on the music
                // slider below brings it back to 1.
                Input("click EffectsVolumeSlider", "click MusicVolumeSlider");
                Assert.Equal(0f, AudioManager.Instance.AudioVolume);
                Assert.Equal(0f, AudioManager.Instance.MusicVolume);
                // An object named SFXMuted exists once the effects are off.
                Assert.NotNull(GameObject.Find("SFXMuted"));
                Input("click MusicVolumeSlider");
                Assert.Equal(1f, AudioManager.Instance.MusicVolume);
            }
        }

        [Fact]
        public void AMatieDeletedFromTheListIsRemovedOnceConfirmed()
        {
            using (var server = GameServer.Start())
            {
                string me;
                string pirate = LogInAndAcceptARequest(server, out me);

                // The friends list is opened again, the only row's delete is tapped and then
                // confirmed with Yes.
                Input("click FriendsConnectorIndicatorView", "wait 2", "click DeleteButton", "click YesButton", "wait 3");
                Assert.False(server.AreFriends(me, pirate));
                // Exactly one RemoveFriend call: the confirmation sends the removal once.
                Assert.Single(server.ReceivedCalls, c => c == "RemoveFriend");
                Assert.Empty(JellyServiceLocator.FriendsManager.Friends);
                // his row is gone with the list
                Assert.False(Program.TryClick("DeleteButton"));
            }
        }

        [Fact]
        public void AMatiesShieldGiftIsClaimedFromTheGiftScreen()
        {
            using (var server = GameServer.Start())
            {
                string me;
                LogInAndAcceptARequest(server, out me);

                // the pirate matie's daily gift is a shield; a claim the server doesn't answer can be tapped again
                Input("click GiftingIndicatorView", "wait 3", "server down", "click ClaimButton", "wait 5", "server up", "click ClaimButton", "wait 3");
                Assert.Equal(0, server.UnclaimedGifts(me));
                // The claimed gift gives the player's latest image exactly one shield.
                Assert.Equal(1, JellyServiceLocator.CkmClient.LatestPlayerImage.Shields);
            }
        }

        [Fact]
        public void AGiftBoxIsSentToAPickedMatieOnceADay()
        {
            using (var server = GameServer.Start())
            {
                string me;
                string pirate = LogInAndAcceptARequest(server, out me);

                // The first tab is chosen, then the gift box and its details, then Send.
                Input("click GiftingIndicatorView", "wait 3", "click ToggleButton0", "wait 2", "click GiftBoxButton", "wait 1", "click DetailsButton", "click SendButton", "wait 3");
                Assert.Equal(1, server.UnclaimedGifts(pirate));
                // The client's gift data lists the friend as already sent to, and that friend is
                // the only entry.
                Assert.Equal(pirate, JellyServiceLocator.GiftDataManager.GetGiftDataResponse.AlreadySentGiftTo.Single().PlayerId);
            }
        }

        [Fact]
        public void AShieldLandingWithTheShieldsFullIsSentToAMatieFromTheTab()
        {
            using (var server = GameServer.Start())
            {
                string me;
                string pirate = LogInAndAcceptARequest(server, out me);

                // Every spin from here on lands on a shield segment.
                server.NextSegmentType = "Shield";
                for (int i = 0; i < 3; i++)
                {
                    Input("click PirateKingsButton", "wait 6");
                }
                // After three shield spins the send button for a fourth shield is not there yet.
                Assert.False(Program.TryClick("SendFourthShieldButton"));
                // the fourth: the tab slides in for a few seconds
                Input("click PirateKingsButton", "click SendFourthShieldButton", "wait 2", "type SearchInputField Pir", "wait 1", "click FriendButton", "click SendButton", "wait 3");
                Assert.Equal(1, server.UnclaimedGifts(pirate));
            }
        }

        [Fact]
        public void WithNoMatieTheFourthShieldsPopupOffersNoSendAndCloses()
        {
            using (var server = GameServer.Start())
            {
                StartTests.LogInAsGuest(server);
                server.NextSegmentType = "Shield";
                Input("click PirateKingsButton", "wait 6", "click PirateKingsButton", "wait 6", "click PirateKingsButton", "wait 6");
                Input("click PirateKingsButton", "click SendFourthShieldButton", "wait 2");
                // Without friends the send popup still opens, but it has no Send button to tap.
                Assert.NotNull(Object.FindObjectOfType<SendShieldToFriendView>());
                Assert.False(Program.TryClick("SendButton"));
                Input("click CloseButton", "wait 2");
                Assert.Null(Object.FindObjectOfType<SendShieldToFriendView>());
            }
        }
    }
}
