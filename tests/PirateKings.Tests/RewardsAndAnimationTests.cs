/*
 * Drives the game through logged-in guest sessions against a local game server and checks rewards
 * and the animations that deliver them: free chests after a video, the tutorial's naming and first
 * avatar, the side menu, the top bar's leaderboard and a quest claim. Each test starts a server in
 * a using block, logs in through StartTests.LogInAsGuest, then feeds text commands to
 * Program.Handle and polls with Engine.RunUntil under a limit in seconds. Tests that need a video
 * set the static platform and the ad service's video flag first and put both back in a finally
 * block, so later tests don't inherit them. Two helpers build a view under the gameplay context
 * and write private fields by reflection, and two more read the leaderboard's row names.
 */
using System.Linq;
using System.Reflection;
using GameServerStandIn;
using JellyTools;
using PirateKings.Framework.Mediators;
using PirateKings.Framework.Signals.IncentiveReward;
using PirateKings.Game.MyPirateAvatar.AnimationBehaviours;
using PirateKings.Game.MyPirateAvatar.VisualBehaviours;
using PirateKings.Host;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace PirateKings.Tests
{
    /// <summary>Rewards while logged in and the animation events that carry them: a rewarded pirate avatar revealed.</summary>
    public class RewardsAndAnimationTests : EngineTest
    {
        public RewardsAndAnimationTests()
        {
            // xUnit builds a new instance for every test, so this runs before each test in the
            // class and re-reads saved data before any login starts.
            SaveManager.LoadPlayerPrefs();
        }

        [Fact]
        public void TheSecondVideosChestHoldsAPirateAvatarRevealedOnTheAvatarsPageUntilItsRevealStateEnds()
        {
            // a phone, its ad service with a video to show
            Application.platform = RuntimePlatform.Android;
            // Without an available video the free chest button hides itself, as
            // WithNoVideoToShowTheSideMenusFreeChestButtonHidesItself shows, so the click below
            // would find nothing.
            IronSource.HasVideo = true;
            try
            {
                using (var server = GameServer.Start())
                {
                    StartTests.LogInAsGuest(server);
                    var page = Object.FindObjectOfType<MyPirateAvatarsView>();
                    var animator = page.GetComponent<Animator>();
                    // Stays null until the reveal ends, which makes a non-null value the polling
                    // condition below.
                    bool? finished = null;
                    bool revealed = false;
                    // The animator state is read inside the handler, at the moment the reveal
                    // reports its end, because by the time RunUntil returns the animator may
                    // already have moved to another state.
                    page.AvatarReceiveSequenceManager.AvatarRevealAnimationFinished += success => { finished = success; revealed = animator.GetCurrentAnimatorStateInfo(0).IsName("RevealNew"); };

                    // the first video's chest: cash, claimed
                    Program.Handle("click MenuFreeChestVideoButtonView");
                    // RunUntil returns false on timeout, so Assert.True fails the test rather than
                    // letting it hang.
                    Assert.True(Engine.RunUntil(() => Object.FindObjectOfType<FreeChestPopupMediator>() != null, 30f));
                    Program.Handle("wait 3");
                    Program.Handle("click ClaimButton");
                    // The first popup must be gone before the second click, so that click opens a
                    // new chest rather than landing on the open one.
                    Assert.True(Engine.RunUntil(() => Object.FindObjectOfType<FreeChestPopupMediator>() == null, 30f));
                    // the second one's: an avatar
                    Program.Handle("click MenuFreeChestVideoButtonView");
                    // The 60 second limit covers the second video, its chest and the whole avatar
                    // receive sequence.
                    Assert.True(Engine.RunUntil(() => finished != null, 60f));
                    Assert.True(finished.Value);
                    Assert.True(revealed); // the end came from the reveal state exiting: its behaviour reported it
                    Assert.Equal("2_common_pirate_avatar", page.AvatarReceiveSequenceManager.CurrentSequence.PirateAvatar);
                }
            }
            finally
            {
                // Runs even when an assertion fails, and restores LinuxPlayer, the desktop
                // platform the other tests expect.
                IronSource.HasVideo = false;
                Application.platform = RuntimePlatform.LinuxPlayer;
            }
        }

        [Fact]
        public void AtTheTutorialsEndTheNewPirateTakesANameAndPicksAFirstAvatar()
        {
            using (var server = GameServer.Start())
            {
                StartTests.LogInAsGuest(server);
                // the tutorial: to the island and back, its end popup's claim
                foreach (var line in new[] { "click IslandNavButton", "wait 3", "click WheelNavButton", "wait 3", "click ClaimButton", "wait 3",
                    "click RightPirate", "type NameInput Blackbeard", "click ConfirmButton" })
                {
                    // The commands run in order: visit the island and the wheel, claim the
                    // tutorial's end popup, pick the right-hand pirate, then type and confirm a
                    // name.
                    Program.Handle(line);
                }
                // The name popup closing is what shows the confirm went through.
                Assert.True(Engine.RunUntil(() => Object.FindObjectOfType<PirateKings.Framework.Views.AvatarEnterNamePopupView>() == null, 30f));
                // The name reached the server as a ChangeName call, not just the local metadata.
                Assert.Contains("ChangeName", server.ReceivedCalls);
                Assert.Equal("Blackbeard", GameManager.Instance.PlayerMetadata.Name);
                Assert.Equal("2_common_pirate_avatar", GameManager.Instance.PlayerMetadata.PirateAvatar);
            }
        }

        /// <summary>
        /// Creates the object inactive, adds T, lets `before` add components or set fields, then
        /// parents it under the gameplay context and activates it. Keeping it inactive until then
        /// means T's Awake and OnEnable run only once `before` has wired it and it sits in the
        /// context's hierarchy, where callers then wait for a mediator to attach.
        /// </summary>
        private static T UnderGameplayContext<T>(string name, System.Action<GameObject> before = null) where T : Component
        {
            var go = new GameObject(name);
            go.SetActive(false);
            var view = go.AddComponent<T>();
            if (before != null) before(go);
            // worldPositionStays false keeps the object's local transform values instead of
            // adjusting them to the parent.
            go.transform.SetParent(Object.FindObjectOfType<PirateKings.Framework.GameplayContextView>().transform, false);
            go.SetActive(true);
            return view;
        }

        private static void SetField(object target, string field, object value)
        {
            // GetField returns null for an unknown name, so a misspelt field throws
            // NullReferenceException here.
            target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(target, value);
        }

        [Fact]
        public void TheMainMenusTabOpensAndClosesTheSideMenu()
        {
            using (var server = GameServer.Start())
            {
                StartTests.LogInAsGuest(server);
                // Fetched once; its state is read again after each click.
                var controller = Object.FindObjectOfType<PirateKings.Framework.GameplayContextView>().MainMenuController;
                Assert.NotNull(Object.FindObjectOfType<MainMenuMediator>());
                bool opened = false;
                // The listener only flips a flag, showing that the open signal was dispatched at
                // all.
                JellyServiceLocator.GameplayContext.GetInstance<PirateKings.Framework.Signals.SideMenuOpenStartSignal>().AddListener(state => opened = true);

                // Each "wait 1" lets the menu's open or close run before its state is checked.
                Program.Handle("click SideMenuTab");
                Program.Handle("wait 1");
                Assert.True(controller.IsSideMenuOpen);
                Assert.True(opened); // the main menu's mediator told the game
                Program.Handle("click EditProfileButton");
                Program.Handle("wait 1");
                Assert.Equal(PirateKings.GUI.MainMenu.MainMenuState.MyPirateAvatarsOpened, controller.State);
                Program.Handle("click SideMenuTab");
                Program.Handle("wait 1");
                // A second tab click closes the menu even from the avatars page state.
                Assert.False(controller.IsSideMenuOpen);
            }
        }

        [Fact]
        public void WithNoVideoToShowTheSideMenusFreeChestButtonHidesItself()
        {
            using (var server = GameServer.Start())
            {
                StartTests.LogInAsGuest(server);
                // the side menu's free chest button, in the gameplay scene; the ad service stand-in has no video to show
                Transform button = Object.FindObjectOfType<PirateKings.Framework.GameplayContextView>().transform.Find("MenuFreeChestVideoButtonView");
                Assert.NotNull(button);
                // Waits for the mediator to attach before reading the button's visibility.
                Assert.True(Engine.RunUntil(() => button.GetComponent<MenuFreeChestVideoButtonMediator>() != null, 10f));
                Assert.False(JellyServiceLocator.GameplayContext.GetInstance<PirateKings.Managers.IncentiveManager.IIncentiveManager>().IsVideosAvailable);
                // activeSelf is the object's own flag, unaffected by whether its parents are
                // active.
                Assert.False(button.gameObject.activeSelf);
                // the wheel screen's free chest button stays hidden too
                Assert.False(Object.FindObjectOfType<NavFreeChestVideoButtonView>().IsVisable);
            }
        }

        // The top wood bar's leaderboard

        private static string[] RowNames(Component list)
        {
            // Collects LeaderBoardItem components below the list, which by default skips inactive
            // objects, keeps only those directly under ItemsContainer so the player's own overlay
            // row is left out, reads each private _playerName text, and sorts, so the comparison
            // doesn't depend on display order.
            return list.GetComponentsInChildren<PirateKings.Assets.Scripts.GUI.TopWoodBar.Leaderboard.LeaderBoardItem>()
                .Where(i => i.transform.parent.name == "ItemsContainer").Select(i => Text(i, "_playerName")).OrderBy(n => n).ToArray();
        }

        private static string Text(object item, string field)
        {
            // Throws if the field is missing or holds something other than a TextMeshProUGUI.
            return ((TMPro.TextMeshProUGUI)item.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(item)).text;
        }

        [Fact]
        public void TheWoodBarsLeaderboardListsThePlayersFromTheServerAndItsFriendsButtonSwitchesToTheMaties()
        {
            using (var server = GameServer.Start())
            {
                // The login's Key identifies this player for AddFriends below.
                string me = StartTests.LogInAsGuest(server).Key;
                // Bob is added without friendship, so he should appear on the global list only,
                // while Anne is also made a friend.
                server.AddPlayer("Bob");
                server.AddFriends(me, server.AddPlayer("Anne"));
                string myName = Object.FindObjectOfType<GameManager>().PlayerMetadata.Name;

                Program.Handle("click LeaderboardButton");
                var list = Object.FindObjectOfType<PirateKings.Assets.Scripts.GUI.TopWoodBar.Leaderboard.LeaderboardItemList>();
                // Polls until three rows arrive from the server: the two added players and the
                // player itself.
                Assert.True(Engine.RunUntil(() => RowNames(list).Length == 3, 30f));
                // Both sides are sorted with the same default string ordering, so equal sets
                // compare equal.
                Assert.Equal(new[] { "Anne", "Bob", myName }.OrderBy(n => n), RowNames(list));

                // the player's own row, kept over the list
                var own = list.transform.Find("TopOverlay/MyRow").GetComponent<PirateKings.Assets.Scripts.GUI.TopWoodBar.Leaderboard.LeaderBoardItem>();
                Assert.Equal(myName, Text(own, "_playerName"));

                // The friends toggle drops Bob, leaving Anne and the player.
                Program.Handle("click ToggleButton1");
                Assert.Equal(new[] { "Anne", myName }.OrderBy(n => n), RowNames(list));
                // The own row keeps showing the player after the switch.
                Assert.Equal(myName, Text(own, "_playerName"));
            }
        }

        // The quest claim, the free chest for a video

        [Fact]
        public void ClaimingACompletedPirateQuestFromItsListItemPlaysTheClaimAndReplacesIt()
        {
            using (var server = GameServer.Start())
            {
                StartTests.LogInAsGuest(server);
                var quests = JellyServiceLocator.QuestsManager;
                // KillerQuest is only read once the quests manager reports it is initialised.
                Assert.True(Engine.RunUntil(() => quests.IsInitialized, 60f));

                // a quest list item in the gameplay context's hierarchy, its animator playing the claim of a cash reward
                var view = UnderGameplayContext<QuestItemView>("QuestItem", go =>
                {
                    var animator = go.AddComponent<Animator>();
                    animator.AddState("Idle", 0f, null);
                    animator.AddState("CompleteQuest", 0.5f, "Idle");
                    animator.AddTransition("Idle", "ClaimCash", "CompleteQuest");
                    // The private _animator is set while the object is still inactive, so the view
                    // uses this hand-built animator from the start.
                    SetField(go.GetComponent<QuestItemView>(), "_animator", animator);
                });
                // The mediator attaches only after the object is activated under the gameplay
                // context.
                Assert.True(Engine.RunUntil(() => view.GetComponent<QuestItemMediator>() != null, 10f));
                PirateKings.Framework.DataTypes.PirateQuests.PirateQuest killer = quests.KillerQuest;
                // The claim below needs an already completed quest.
                Assert.True(killer.IsCompleted);
                view.GetComponent<QuestItemMediator>().InitiateQuestItem(killer);

                PirateKings.Framework.DataTypes.PirateQuests.PirateQuestClaimResult claimed = null;
                // Subscribed before the click; the assertions right after the click run without
                // waiting, so the claim result must arrive synchronously.
                quests.EndClaimReward += result => claimed = result;
                view.OnClaimClicked();

                Assert.True(claimed.Success);
                Assert.Same(killer.QuestReward, claimed.Valuable);
                // After the claim the manager holds a different killer quest, the replacement.
                Assert.NotSame(killer, quests.KillerQuest);
                var input = JellyServiceLocator.InputManager;
                // Input is locked to None while the claim animation plays.
                Assert.Equal(PirateKings.Input.InputMode.None, input.CurrentInputMode);
                // the claim animation's end gives the input back
                Assert.True(Engine.RunUntil(() => input.CurrentInputMode == PirateKings.Input.InputMode.All, 10f));
            }
        }
    

        [Fact]
        public void AVideoWatchedFromTheSideMenusFreeChestButtonGivesTheWoodenChestsCash()
        {
            // a phone (the desktop game has no free chest button), its ad service with a video to show
            Application.platform = RuntimePlatform.Android;
            // Together with the phone platform, this makes the side menu's free chest button show.
            IronSource.HasVideo = true;
            try
            {
                using (var server = GameServer.Start())
                {
                    LoginResponse loggedIn = StartTests.LogInAsGuest(server);
                    Transform button = Object.FindObjectOfType<PirateKings.Framework.GameplayContextView>().transform.Find("MenuFreeChestVideoButtonView");
                    Assert.True(Engine.RunUntil(() => button.GetComponent<MenuFreeChestVideoButtonMediator>() != null, 10f));
                    // Shown, unlike in the no-video test, because a video is available.
                    Assert.True(button.gameObject.activeSelf);
                    Program.Handle("click MenuFreeChestVideoButtonView");

                    // the video plays to its end; the server's prize comes in the chest popup
                    Assert.True(Engine.RunUntil(() => Object.FindObjectOfType<FreeChestPopupMediator>() != null, 30f));
                    // The finished video was turned into a VideoBonusClaim call to the server.
                    Assert.Contains("VideoBonusClaim", server.ReceivedCalls);
                    long cash = JellyServiceLocator.CkmClient.LatestPlayerImage.Cash;
                    // The prize is checked against the cash at login, taken from the latest player
                    // image the server sent.
                    Assert.True(cash > loggedIn.PlayerState.Cash);
                    // the chest animation's events: the "you won" text, then its coins reach the top bar
                    Assert.True(Engine.RunUntil(() => GUIManager.Instance.TopMenuCash.DisplayedCash == cash, 10f));

                    // the claim: the chest plays its cash claimed end
                    Program.Handle("click ClaimButton");
                    // The chest's animator, read after the claim click to follow its end state.
                    var chestAnimator = Object.FindObjectOfType<ChestsTriggerController>().GetComponent<Animator>();
                    Assert.True(Engine.RunUntil(() => chestAnimator.GetCurrentAnimatorStateInfo(0).IsName("Claimed"), 10f));
                }
            }
            finally
            {
                // Restored even on failure so later tests run as the desktop platform without a
                // video.
                IronSource.HasVideo = false;
                Application.platform = RuntimePlatform.LinuxPlayer;
            }
        }
    }
}
