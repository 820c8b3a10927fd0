/*
 * Plays logged-in sessions through Program.Handle scripts and direct calls on views, while a
 * GameServer started per test decides what each spin lands on (NextSegmentType), sets the new
 * player's spins and island, and records each call it receives. Outcomes are awaited with
 * Engine.RunUntil, which takes a condition and a time limit and whose true result is asserted.
 * Checks then compare the server's records, the latest player and island images held by CkmClient,
 * and what the HUD shows. Private view fields are read by reflection through Text, and two tests
 * start a second session with PowerupsChallengesTournamentsTests.ComeBackLater.
 */
using System.Linq;
using System.Threading;
using GameServerStandIn;
using JellyTools;
using PirateKings.Host;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace PirateKings.Tests
{
    /// <summary>Gameplay while logged in: spins over time, pause and resume, live news, attack, island completion, the daily chest, pirate quests.</summary>
    public class GameplayTests : EngineTest
    {
        /// <summary>
        /// Runs after the base constructor's engine reset, so the prefs come from this test's own
        /// data folder.
        /// </summary>
        public GameplayTests()
        {
            SaveManager.LoadPlayerPrefs();
        }

        [Fact]
        public void SpinsComeBackOverTimeWhenTheServerSaysTheNextOnesAreDue()
        {
            using (var server = GameServer.Start())
            {
                // The new player starts with 40 spins, which the assertion below relies on.
                server.SetNewPlayerSpins(40, 5);
                LoginResponse loggedIn = StartTests.LogInAsGuest(server);
                GameManager game = GameManager.Instance;
                Assert.Equal(40, game.Spins);

                int changedTo = -1;
                // The handler keeps the last count reported; -1 stands for no change yet.
                game.SpinsChanged += spins => changedTo = spins;
                // the game counts the wait on the wall clock: frames run while it passes
                Assert.True(Engine.RunUntil(() => { Thread.Sleep(20); return changedTo >= 0; }, 600f));

                // The refill adds SpinBar's ExtraSpinsAmount to the 40, and the event, the game
                // manager and the latest player image must all hold the same count.
                Assert.Equal(40 + SpinBar.Instance.ExtraSpinsAmount, changedTo);
                Assert.Equal(changedTo, game.Spins);
                Assert.Equal(changedTo, JellyServiceLocator.CkmClient.LatestPlayerImage.Spins);
            }
        }

        /// <summary>The island shop builds the animals' first level (another pirate's attack strikes a built item).</summary>
        private static void BuildAnItem()
        {
            // TopBar is tapped before and after the purchase, with a second's wait after buying so
            // the build call can finish first.
            Program.Handle("click TopBar");
            Program.Handle("click AnimalsShopItem");
            Program.Handle("wait 1");
            Program.Handle("click TopBar");
        }

        [Fact]
        public void NowAndThenAnotherPirateAttacksOrRobsThePlayerWhilePlayingAndTheNewsComesLive()
        {
            using (var server = GameServer.Start())
            {
                StartTests.LogInAsGuest(server);
                BuildAnItem();
                // Cash segments keep the spins from starting an attack or a steal of the player's
                // own, so any news comes from the server's answers.
                server.NextSegmentType = "Cash";
                // the tenth spin's answer brings another pirate's attack, the twentieth a robbery
                for (int i = 0; i < 20; i++)
                {
                    Program.Handle("click PirateKingsButton");
                    Program.Handle("wait 6");
                }

                // Sorting the types makes the order of arrival irrelevant; the assertion needs
                // exactly one attack and one steal and no other news.
                Assert.Equal(new[] { NewsType.Attack, NewsType.Steal }, NewsManager.Instance.AllNews.Select(n => n.Type).OrderBy(t => t));
                Assert.True(NewsManager.Instance.ReceivedWhilePlaying);
                INewsItem attack = NewsManager.Instance.AllNews.First(n => n.Type == NewsType.Attack);
                Assert.Contains("Attacked While Online, By: " + attack.ByWhom.Name, JellyServiceLocator.TraceLogManager.GetLog());
                // The HUD's cash must match the latest image, so losses from the attack and the
                // robbery are shown.
                Assert.Equal(JellyServiceLocator.CkmClient.LatestPlayerImage.Cash, GUIManager.Instance.TopMenuCash.DisplayedCash);
            }
        }

        [Fact]
        public void BuyingTheIslandsLastItemInTheShopSailsToTheNextIslandWithAHigherBet()
        {
            using (var server = GameServer.Start())
            {
                LoginResponse loggedIn = StartTests.LogInAsGuest(server);
                int level = loggedIn.Island.Level;
                // all but the animal's last level bought already
                server.BuildIsland(loggedIn.Key);

                Program.Handle("click TopBar");
                Program.Handle("click AnimalsShopItem");
                // The server's received calls, joined with commas, are the message shown if the
                // level never rises within 120.
                Assert.True(Engine.RunUntil(() => IslandManager.Instance.PlayerIsland.CurrentLevel == level + 1, 120f), string.Join(", ", server.ReceivedCalls));
                Assert.Contains("BuildItem", server.ReceivedCalls);
                Assert.Contains("CompleteIsland", server.ReceivedCalls);
                PirateKings.Framework.Views.NewWheelBetMultiplierPopupView popup = null;
                // The lambda stores the popup it finds, so the variable holds it once RunUntil
                // returns true.
                Assert.True(Engine.RunUntil(() => (popup = Object.FindObjectOfType<PirateKings.Framework.Views.NewWheelBetMultiplierPopupView>()) != null, 180f));
                Assert.Equal("x3", Text(popup, "_multiplierText"));
                // the shop sells the next island's items
                Program.Handle("click TopBar");
                Program.Handle("click AnimalsShopItem");
                // The new island's animal goes to level 1, so the shop sells that island's items
                // from their first level.
                Assert.True(Engine.RunUntil(() => JellyServiceLocator.CkmClient.LatestPlayerIslandImage.Animal.Level == 1, 30f));
            }
        }

        [Fact]
        public void AnItemAnotherPirateDamagedIsRepairedFromTheShop()
        {
            using (var server = GameServer.Start())
            {
                StartTests.LogInAsGuest(server);
                BuildAnItem();
                server.NextSegmentType = "Cash";
                // the tenth spin brings another pirate's attack on the built item
                for (int i = 0; i < 10; i++)
                {
                    Program.Handle("click PirateKingsButton");
                    Program.Handle("wait 6");
                }
                // Ten cash spins bring the attack, and the built animal is damaged in the latest
                // island image.
                Assert.True(JellyServiceLocator.CkmClient.LatestPlayerIslandImage.Animal.IsDamaged);

                Program.Handle("click TopBar");
                Program.Handle("click AnimalsShopItem");
                // Tapping the damaged item in the shop repairs it through a RepairItem call, not a
                // new build.
                Assert.True(Engine.RunUntil(() => !JellyServiceLocator.CkmClient.LatestPlayerIslandImage.Animal.IsDamaged, 30f));
                Assert.Contains("RepairItem", server.ReceivedCalls);
            }
        }

        [Fact]
        public void AnItemThePlayerLacksTheCashForIsRefusedAndTheOutOfCashPopupShows()
        {
            using (var server = GameServer.Start())
            {
                StartTests.LogInAsGuest(server);
                // The shop is opened once, and all five purchases are made inside it.
                Program.Handle("click TopBar");
                // the animal's levels cost more each time: the fifth is more than the cash left
                for (int i = 0; i < 5; i++)
                {
                    Program.Handle("click AnimalsShopItem");
                    Program.Handle("wait 1");
                }
                // Level 4 after five taps means the fifth purchase was refused and left the level
                // unchanged.
                Assert.Equal(4, JellyServiceLocator.CkmClient.LatestPlayerIslandImage.Animal.Level);
                Assert.True(Engine.RunUntil(() => GUIManager.Instance.OutOfCashPopup.IsOpen, 30f));
                // the close button the player sees is the popup's
                Program.Handle("click CloseButton");
                Assert.False(GUIManager.Instance.OutOfCashPopup.IsOpen);
            }
        }

        [Fact]
        public void TheWheelsSegmentsShowTheIslandsRewardsFromTheStartAndARaisedBetMarksThem()
        {
            using (var server = GameServer.Start())
            {
                StartTests.LogInAsGuest(server);
                // The wheel view is taken from the gameplay context so its segment views can be
                // read.
                var wheel = Object.FindObjectOfType<PirateKings.Framework.GameplayContextView>().WheelView;
                // the first segment is the server wheel's x1 cash of island 1
                Assert.Equal("1,000", Text(wheel.Segments[0], "_cashText"));
                // Raising the bet once changes the multiplier the segments show, read from the
                // second segment's badge.
                Program.Handle("click IncreaseButton");
                // the second is its spins segment: its badge shows the bet
                Assert.Equal("x2", Text(wheel.Segments[1], "_multiplierBadgeText"));
            }
        }

        [Fact]
        public void AReturningPlayerWhoRunsOutOfSpinsMeetsTheFunnelsPopupsInOrder()
        {
            using (var server = GameServer.Start())
            {
                // The new player starts with a single spin, so one spin empties the bar.
                server.SetNewPlayerSpins(1, 600);
                // The tutorial is marked ended in the prefs before logging in, so the session does
                // not start in the tutorial.
                PlayerPrefs.SetInt("TutorialState", (int)TutorialManager.TutorialState.Ended);
                StartTests.LogInAsGuest(server);
                // the app back from the background logs in again: a second session, in the funnel
                PowerupsChallengesTournamentsTests.ComeBackLater(server, 0);
                LoginResponse again = LoginResponseContainer.LoginResponse;
                // The shop is cast to its concrete type to read IsInitialized, and the test waits
                // for it before going on.
                Assert.True(Engine.RunUntil(() => ((PirateKings.Framework.Services.Billing.PirateKingsShop)JellyServiceLocator.PirateKingsShop).IsInitialized, 120f));
                Assert.True(again.Variables.is_out_of_spins_funnel_enabled);
                // the second session's promo popups, closed
                Program.Handle("click PromoCloseButton");
                Program.Handle("wait 2");
                Program.Handle("click PromoCloseButton");
                Program.Handle("wait 2");

                server.NextSegmentType = "Cash";
                Program.Handle("click PirateKingsButton"); // the last spin
                Program.Handle("wait 10");
                // The second press comes with no spins left and opens the out-of-spins popup
                // instead of spinning.
                Program.Handle("click PirateKingsButton");
                var outOfSpins = GUIManager.Instance.OutOfSpinsPopup;
                Assert.True(Engine.RunUntil(() => outOfSpins.IsOpen, 30f));
                // the funnel's first step offers its own package
                Assert.Equal("+250", Text(outOfSpins, "_amount"));
                Program.Handle("wait 1");
                Program.Handle("key Escape"); // the back key closes the open popup
                // no video to watch, no invite with Facebook logged out: the Facebook connect popup comes next, then the end
                Assert.True(Engine.RunUntil(() => GUIManager.Instance.FacebookConnectPopup.IsOpen, 30f));
                Program.Handle("wait 1");
                Program.Handle("key Escape");
                // The input mode going back to All means the funnel's last popup has closed.
                Assert.True(Engine.RunUntil(() => JellyServiceLocator.InputManager.CurrentInputMode == PirateKings.Input.InputMode.All, 30f));
            }
        }

        /// <summary>
        /// Reads the private field, then its text property by reflection, so any view whose field
        /// has a text property works; a name that does not exist makes the lookup return null and
        /// the next call throw.
        /// </summary>
        private static string Text(object view, string field)
        {
            object text = view.GetType().GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(view);
            return (string)text.GetType().GetProperty("text").GetValue(text);
        }

        [Fact]
        public void AnAttackSpinLetsThePlayerFireAtAnIslandItemFromItsButtonAndDamageIt()
        {
            using (var server = GameServer.Start())
            {
                // The target is added before the login, so the server has a pirate to pick for the
                // attack.
                string target = server.AddPlayer("Blackbeard");
                LoginResponse loggedIn = StartTests.LogInAsGuest(server);

                // the wheel stops on the attack: the pirate the server picked and his island
                server.NextSegmentType = "Attack";
                Program.Handle("click PirateKingsButton");
                Assert.True(Engine.RunUntil(() => AttackManager.Instance.CurrentTarget != null, 60f));
                Assert.Equal(target, AttackManager.Instance.CurrentTarget.SecretKey);

                // the player taps the ship on the target's island
                Program.Handle("click ShipsTargetButton");
                // The cash rising above the login's amount shows the attack paid out.
                Assert.True(Engine.RunUntil(() => JellyServiceLocator.CkmClient.LatestPlayerImage.Cash > loggedIn.PlayerState.Cash, 60f));
                Assert.Contains("AttackRandom", server.ReceivedCalls);
                // The server's record of the target's island marks its ship damaged.
                Assert.True((bool)server.IslandOf(target)["Ship"]["IsDamaged"]);
                // Thirty seconds pass before the trace log is checked for the attack's result.
                Program.Handle("wait 30");
                Assert.Contains("Attack complete:    gained gold: ", JellyServiceLocator.TraceLogManager.GetLog());

                // the result popup closed, the camera sails back to the wheel, whose button spins again
                Program.Handle("click ActionPopup");
                Program.Handle("wait 3");
                Program.Handle("click PirateKingsButton");
                // Two SpinWheel calls, the attack spin and this one, show that the wheel spins
                // again after the attack.
                Assert.True(Engine.RunUntil(() => server.ReceivedCalls.Count(c => c == "SpinWheel") == 2, 30f));
            }
        }

        [Fact]
        public void AnAttackSpinUnspentBeforeADisconnectionResumesAtTheNextLogin()
        {
            using (var server = GameServer.Start())
            {
                string target = server.AddPlayer("Blackbeard");
                StartTests.LogInAsGuest(server);
                server.NextSegmentType = "Attack";
                Program.Handle("click PirateKingsButton");
                Assert.True(Engine.RunUntil(() => AttackManager.Instance.CurrentTarget != null, 60f));

                // the app leaves and comes back before the attack: the login brings the attack back
                PowerupsChallengesTournamentsTests.ComeBackLater(server, 0);
                LoginResponse again = LoginResponseContainer.LoginResponse;
                // After the second login the target is set again without a new spin, and the
                // attack is flagged as forced after the disconnection.
                Assert.True(Engine.RunUntil(() => AttackManager.Instance.CurrentTarget != null, 120f));
                Assert.True(AttackManager.Instance.ForcedAfterDisconnection);
                Assert.Equal(target, AttackManager.Instance.CurrentTarget.SecretKey);
                Program.Handle("click ShipsTargetButton");
                // Firing from the restored attack still damages the same pirate's ship on the
                // server.
                Assert.True(Engine.RunUntil(() => (bool)server.IslandOf(target)["Ship"]["IsDamaged"], 60f));
            }
        }

        [Fact]
        public void AStealSpinLetsThePlayerRobAPickedIslandAndSailsBackToTheWheel()
        {
            using (var server = GameServer.Start())
            {
                long cash = StartTests.LogInAsGuest(server).PlayerState.Cash;
                StealResponse steal = null;
                // The ?? keeps the first steal response and ignores every later server response.
                JellyServiceLocator.CkmClient.OnServerResponse += response => steal = steal ?? response as StealResponse;
                server.NextSegmentType = "Steal";
                Program.Handle("click PirateKingsButton");
                Assert.True(Engine.RunUntil(() => TransitionManager.Instance.CurrentState == TransitionManager.TransitionState.Steal, 60f));

                // the steal screen takes touches on its islands only (the wheel's button is not spun): the player taps the second one
                Program.Handle("click PirateKingsButton");
                Program.Handle("click StealIsland1");
                Assert.True(Engine.RunUntil(() => steal != null, 60f));
                // StealIsland1 is the second island, index 1; its owner started with StartingCash
                // and lost exactly the multiplied amount that the player gained.
                Assert.Equal(GameServer.StartingCash - steal.StolenAmountMultiplied, server.CashOf(steal.IslandIdentities[1].SecretKey));
                Assert.Equal(cash + steal.StolenAmountMultiplied, JellyServiceLocator.CkmClient.LatestPlayerImage.Cash);
                Assert.True(Engine.RunUntil(() => TransitionManager.Instance.CurrentState == TransitionManager.TransitionState.Wheel, 60f));
                Assert.Equal(JellyServiceLocator.CkmClient.LatestPlayerImage.Cash, GUIManager.Instance.TopMenuCash.DisplayedCash);
                // The single SpinWheel call shows that the tap on the wheel's button during the
                // steal did not spin.
                Assert.Single(server.ReceivedCalls, "SpinWheel");
            }
        }

        [Fact]
        public void PullingTheLeverWithACoinInsertedSpendsItOnASlotSpinForCash()
        {
            using (var server = GameServer.Start())
            {
                long cash = StartTests.LogInAsGuest(server).PlayerState.Cash;
                Assert.Equal(3, SlotMachine.Instance.CoinCount); // the login's slot coins, stacked

                Program.Handle("click SlotNavButton");
                Program.Handle("wait 2");
                Program.Handle("click CoinStacks");
                Program.Handle("click SpinButton"); // the lever shows once the coin is in
                // Both must hold: the server got the slot spin and the reels have stopped.
                Assert.True(Engine.RunUntil(() => server.ReceivedCalls.Contains("SlotSpin") && !SlotMachine.Instance.IsSpinning, 30f));
                // One coin was spent: 3 became 2.
                Assert.Equal(2, SlotMachine.Instance.CoinCount);
                Assert.True(JellyServiceLocator.CkmClient.LatestPlayerImage.Cash > cash);
                // One slot spin is not enough to make the treasure chest ready.
                Assert.False(TreasureChest.Instance.IsReady);
            }
        }

        [Fact]
        public void TheTreasureChestStaysLockedUntilTheSlotSpinsMakeItReadyAndItsLockBreaksOnce()
        {
            using (var server = GameServer.Start())
            {
                StartTests.LogInAsGuest(server);
                // Tapping the chest while it is locked opens its popup.
                Program.Handle("click TreasureChest");
                Assert.True(Engine.RunUntil(() => GUIManager.Instance.TreasureChestPopup.IsOpen, 10f));
                Program.Handle("click SlotNavButton");
                Program.Handle("wait 2");
                // Each round puts in a coin, pulls the lever and waits, as many times as the
                // server needs to make the chest ready.
                for (int i = 0; i < GameServer.ChestOpenSlotSpins; i++)
                {
                    Program.Handle("click CoinStacks");
                    Program.Handle("click SpinButton");
                    Program.Handle("wait 2");
                }
                Assert.True(TreasureChest.Instance.IsReady);
                Program.Handle("wait 5");
                Program.Handle("click TreasureChest");
                Assert.True(Engine.RunUntil(() => TreasureChest.Instance.CurrentState == TreasureChest.ChestState.BreakingLock, 60f));
                // The lock is tapped five times to break it.
                for (int i = 0; i < 5; i++)
                {
                    Program.Handle("click Lock");
                }
                Assert.True(Engine.RunUntil(() => TreasureChest.Instance.CurrentState == TreasureChest.ChestState.NoInteraction, 60f));
                // The chest is opened on the server once, however many times the lock was tapped.
                Assert.Equal(1, server.ReceivedCalls.Count(call => call == "OpenChest"));
                Assert.False(TreasureChest.Instance.IsReady);
            }
        }

        [Fact]
        public void TouchingTheSpinButtonSpinsAtTheRaisedBetAndTheWheelStopsOnTheServersSegment()
        {
            using (var server = GameServer.Start())
            {
                LoginResponse loggedIn = StartTests.LogInAsGuest(server);
                int spins = loggedIn.PlayerState.Spins;
                long cash = loggedIn.PlayerState.Cash;
                var view = Object.FindObjectOfType<PirateKings.Framework.GameplayContextView>();
                // The bet is raised once by calling the view directly, which makes the spin below
                // cost 2 spins.
                view.BetControlsView.OnIncreaseClicked();

                WheelSegmentEconomy won = null;
                Wheel.Instance.OnFinishSpin += economy => won = economy;
                ((ITouchable)view.PirateKingsButton).OnTouch();

                Assert.True(Engine.RunUntil(() => won != null, 60f));
                Assert.Contains("SpinWheel", server.ReceivedCalls);
                Player player = JellyServiceLocator.CkmClient.LatestPlayerImage;
                // At bet 2 a spin costs 2 spins and a spins segment pays twice its Parameter1:
                // from 40 spins, a segment of 5 gives 40 - 2 + 10 = 48.
                Assert.Equal(spins - 2 + (won.EconomyType == WheelEconomyType.Spins ? 2 * won.Parameter1 : 0), player.Spins);
                // Cash only changes on a cash segment, by twice its Parameter1.
                Assert.Equal(cash + (won.EconomyType == WheelEconomyType.Cash ? 2 * won.Parameter1 : 0), player.Cash);
                Assert.Equal(player.Spins, GameManager.Instance.Spins);
                Assert.False(Wheel.Instance.IsSpinning);
            }
        }

        [Fact]
        public void SkippingAPirateQuestFromItsListItemReplacesIt()
        {
            using (var server = GameServer.Start())
            {
                StartTests.LogInAsGuest(server);
                var quests = JellyServiceLocator.QuestsManager;
                Assert.True(Engine.RunUntil(() => quests.IsInitialized, 60f));

                // a quest list item in the gameplay context's hierarchy: the view wakes and the context gives it its mediator
                var item = new GameObject("QuestItem", typeof(Animator));
                item.transform.SetParent(Object.FindObjectOfType<PirateKings.Framework.GameplayContextView>().transform, false);
                var view = item.AddComponent<QuestItemView>();
                // The context adds the mediator to the new view, which the test waits for before
                // using it.
                Assert.True(Engine.RunUntil(() => item.GetComponent<QuestItemMediator>() != null, 10f));
                PirateKings.Framework.DataTypes.PirateQuests.PirateQuest killer = quests.KillerQuest;
                // The item is set up with the current killer quest, which the skip below should
                // replace.
                item.GetComponent<QuestItemMediator>().InitiateQuestItem(killer);

                bool? skipped = null;
                quests.EndSkipQuest += (type, success) => skipped = success;
                view.OnSkipClicked();

                Assert.True(Engine.RunUntil(() => skipped != null, 30f));
                Assert.True(skipped.Value);
                // NotSame needs a different quest object to be the killer quest after the skip.
                Assert.NotSame(killer, quests.KillerQuest);
                // After a skip has been used, another skip is not offered.
                Assert.False(quests.CanSkipQuest);
            }
        }
    }
}
