using System.Linq;
using System.Threading;
using GameServerStandIn;
using JellyTools;
using PirateKings.Assets.Scripts.Framework.DataTypes.Powerups;
using PirateKings.Assets.Scripts.Framework.Signals.Powerups;
using PirateKings.Assets.Scripts.Framework.Views.Powerups;
using PirateKings.Framework.DataTypes.Challenges;
using PirateKings.Framework.Services;
using PirateKings.Framework.Signals.Challenges;
using PirateKings.Framework.Signals.Tournaments;
using PirateKings.Framework.DataTypes;
using PirateKings.Framework.DataTypes.Tournaments;
using PirateKings.InAppPurchase;
using Web_Service.ServerObjects.DataObjects;
using PirateKings.Host;
using UnityEngine.StandIn;
using Xunit;

namespace PirateKings.Tests
{
    /// <summary>Powerups, challenges and tournaments, reached from the running game.</summary>
    public class PowerupsChallengesTournamentsTests : EngineTest
    {
        public PowerupsChallengesTournamentsTests()
        {
            // Saved player prefs are reloaded before each test, as xUnit creates a new instance
            // for every test.
            SaveManager.LoadPlayerPrefs();
        }

        [Fact]
        public void ATimedSpinCapPowerupRaisesTheSpinBarCapUntilItRunsOut()
        {
            using (var server = GameServer.Start())
            {
                // The new player starts with a spin-cap powerup lasting ten seconds.
                server.NewPlayerPowerupSeconds["SpinBarCapPowerup"] = 10;
                StartTests.LogInAsGuest(server);

                // The failure message lists the server calls received, to show how far the login
                // got.
                Assert.True(Engine.RunUntil(() => JellyServiceLocator.PowerupManager.IsPowerupActive(PowerupType.SpinCap), 10f),
                    string.Join(", ", server.ReceivedCalls));
                Assert.Contains("GetPowerups", server.ReceivedCalls);
                // While the powerup is active, the spin bar's cap is twice the server's normal
                // maximum.
                Assert.True(Engine.RunUntil(() => SpinBar.Instance.MaxSpins == 2 * GameServer.MaxSpins, 10f));
                Assert.True(SpinBar.Instance.IsSpinsCapTextureOn);

                // Starts at a type other than SpinCap, so only the stop event can make the later
                // equality hold.
                PowerupType stopped = PowerupType.CashMultiplier;
                JellyServiceLocator.PowerupManager.PowerupStopped += type => stopped = type;
                // the powerup counts down in real seconds
                var clock = System.Diagnostics.Stopwatch.StartNew();
                // Each poll sleeps 5 ms so real time passes while the engine runs. The loop ends
                // on the stop event or after 30 real seconds; the huge engine limit leaves the
                // stopwatch in charge. The result is not asserted, so a timeout shows up as the
                // failed equality below.
                Engine.RunUntil(() => { Thread.Sleep(5); return stopped == PowerupType.SpinCap || clock.Elapsed.TotalSeconds > 30; }, 100000f);
                Engine.RunUntil(() => !SpinBar.Instance.IsSpinsCapTextureOn, 30f);
                Assert.Equal(PowerupType.SpinCap, stopped);
                Assert.False(SpinBar.Instance.IsSpinsCapTextureOn);
                Assert.False(JellyServiceLocator.PowerupManager.IsPowerupActive(PowerupType.SpinCap));
                // Once the powerup stops, the cap falls back to the server's normal maximum.
                Assert.Equal(GameServer.MaxSpins, SpinBar.Instance.MaxSpins);
            }
        }

        [Fact]
        public void TheIndicatorShowsTheActiveSpinRegenerationAndTheSpinBarAddsItsSpins()
        {
            using (var server = GameServer.Start())
            {
                // Ten minutes of spin regeneration, long enough to stay active for the whole test.
                server.NewPlayerPowerupSeconds["SpinsRegenerationPowerup"] = 600;
                StartTests.LogInAsGuest(server);
                var indicator = UnityEngine.Object.FindObjectOfType<PirateKings.Framework.Views.PowerupsIndicatorView>();

                Assert.True(Engine.RunUntil(() => indicator.CurrentPowerupIcon == PirateKings.Framework.DataTypes.Powerups.PowerupIconType.SpinRegeneration, 30f));
                // The spin bar shows two spin ticks' worth of extra spins from the regeneration.
                Assert.True(Engine.RunUntil(() => SpinBar.Instance.ExtraSpinsAmount == 2 * GameServer.SpinTickAmount, 10f));
            }
        }

        [Fact]
        public void APromosPowerupsButtonOpensTheStoreListingTheTimedPowerups()
        {
            using (var server = GameServer.Start())
            {
                StartTests.LogInAsGuest(server);
                // what a crm promo popup's button of the powerups type dispatches
                JellyServiceLocator.GameplayContext.GetInstance<PirateKings.Framework.Signals.Popups.PromoPopupButtonClickSignal>().Dispatch(
                    new PromoPopupClickData { PopupType = global::Assets.Scripts.Web_Service.ServerObjects.PromotionalPopupType.Powerups });

                PowerupStoreItemView[] items = null;
                // Items are created before their mediators fill them, so the poll waits for three
                // items that all have a name. The assignment keeps the last array found for the
                // checks below.
                Assert.True(Engine.RunUntil(() => (items = UnityEngine.Object.FindObjectsOfType<PowerupStoreItemView>()).Length == 3 && items.All(item => Text(item, "Name") != ""), 30f));
                // each item filled by its mediator: the timed powerup's name and its store price
                Assert.Equal(new[] { "Cash Multiplier", "Spin Cap", "Spins Regeneration" }, items.Select(item => Text(item, "Name")).OrderBy(name => name));
                // Each price is digits, a dot, two digits and USD, such as 1.99 USD.
                Assert.All(items, item => Assert.Matches(@"^\d+\.\d\d USD$", Text(item, "Price")));
            }
        }

        /// <summary>
        /// Finds a child object by name and returns its TextMeshPro text. A missing child or
        /// component makes this throw.
        /// </summary>
        private static string Text(UnityEngine.Component item, string child)
        {
            return item.transform.Find(child).GetComponent<TMPro.TextMeshProUGUI>().text;
        }

        [Fact]
        public void BuyingAPowerupFromTheStoreGoesThroughTheShopAndFailsUnpaid()
        {
            using (var server = GameServer.Start())
            {
                StartTests.LogInAsGuest(server);
                // The buy signal is handled by the powerup manager, so it must be initialized
                // first.
                Assert.True(Engine.RunUntil(() => JellyServiceLocator.PowerupManager.IsInitialized, 10f));

                PowerupType? failed = null;
                JellyServiceLocator.PowerupsEventBus.PowerupPurchaseFailed += type => failed = type;
                // what a store item's buy button dispatches
                JellyServiceLocator.GameplayContext.GetInstance<BuyPowerupButtonClickSignal>().Dispatch(new BuyPowerupButtonClickSignalData
                {
                    PowerupType = PowerupType.CashMultiplier,
                    PurchaseTriggerType = PurchaseTriggerType.PowerupNavButton,
                });

                // AnswersPaid is not set here, so the shop's purchase fails and the failure event
                // reports the powerup.
                Assert.True(Engine.RunUntil(() => failed != null, 60f));
                Assert.Equal(PowerupType.CashMultiplier, failed);
                // A failed purchase leaves the cash multiplier inactive.
                Assert.False(JellyServiceLocator.PowerupManager.IsPowerupActive(PowerupType.CashMultiplier));
            }
        }

        [Fact]
        public void WithVideosTheDoubleHitsWatchButtonPlaysAVideoToItsEndAndTheServerGrantsTheDoubleHit()
        {
            // The static flag is reset in finally, so later tests see no videos.
            IronSource.HasVideo = true; // the host's --videos
            try
            {
                using (var server = GameServer.Start())
                {
                    // Set before the login so the session starts past the tutorial and the watch
                    // button can be reached.
                    UnityEngine.PlayerPrefs.SetInt("TutorialState", (int)TutorialManager.TutorialState.Ended);
                    StartTests.LogInAsGuest(server);
                    bool? watched = null;
                    // The event passes whether the video was watched to its end; the test expects
                    // true.
                    JellyServiceLocator.GameplayEventBus.DoubleHitPowerupRvWatched += success => watched = success;

                    Program.Handle("click WatchButton");
                    Assert.True(Engine.RunUntil(() => watched != null, 60f));
                    Assert.True(watched.Value);
                    Assert.Contains("VideoBonusClaim", server.ReceivedCalls);

                    // the next attack's gold is doubled by the server (the bottle's flight done, the wheel takes the touch again)
                    server.AddPlayer("Blackbeard");
                    // The server's next wheel result is an attack on the added player's ship.
                    server.NextSegmentType = "Attack";
                    // The wait lets the wheel take input again before the spin.
                    Program.Handle("wait 5");
                    Program.Handle("click PirateKingsButton");
                    Assert.True(Engine.RunUntil(() => AttackManager.Instance.CurrentTarget != null, 60f));
                    Program.Handle("click ShipsTargetButton");
                    // The trace log line shows the attack's gold after the server has doubled it.
                    Assert.True(Engine.RunUntil(() => JellyServiceLocator.TraceLogManager.GetLog().Contains("Attack complete:    gained gold: 100000"), 60f));
                }
            }
            finally
            {
                IronSource.HasVideo = false;
            }
        }

        /// <summary>The app goes to the background for longer than the scene's reconnect pause and comes back (seconds
        /// later on the server's clock): the game logs in again. (The game times the pause on the wall clock, which a
        /// test doesn't wait out: the pause counts as long enough.)</summary>
        internal static void ComeBackLater(GameServer server, int seconds)
        {
            // Zero minutes makes any pause long enough to reconnect. It is set on the GameManager
            // found now, before the pause.
            UnityEngine.Object.FindObjectOfType<GameManager>().MinPauseMinutesReconnect = 0f;
            // Logins are counted before the pause, so the new login shows as a rise in the count
            // however many came before.
            int logins = server.ReceivedCalls.Count(call => call == "Login");
            Program.Handle("pause");
            Program.Handle("wait " + seconds);
            Program.Handle("resume");
            // Waits for a further Login call and a GameManager that reports IsInit. The manager is
            // found again on each poll because the one found before the pause may no longer exist.
            Assert.True(Engine.RunUntil(() => server.ReceivedCalls.Count(call => call == "Login") > logins
                && UnityEngine.Object.FindObjectOfType<GameManager>() != null && UnityEngine.Object.FindObjectOfType<GameManager>().IsInit, 120f));
        }

        [Fact]
        public void AnEndedChallengeIsClaimedFromItsCountersTapAndItsPrizeCredited()
        {
            using (var server = GameServer.Start())
            {
                // Events last one second, so the one-second pause in ComeBackLater leaves the
                // challenge ended when the game logs in again.
                server.EventSeconds = 1;
                UnityEngine.PlayerPrefs.SetInt("TutorialState", (int)TutorialManager.TutorialState.Ended);
                StartTests.LogInAsGuest(server);
                ComeBackLater(server, 1);
                // The ended challenge puts the counter in its finished state, which the game
                // reports in its trace log.
                Assert.True(Engine.RunUntil(() => JellyServiceLocator.TraceLogManager.GetLog().Contains("Challenge counter bar is set to FINISHED state"), 30f));
                long cash = JellyServiceLocator.CkmClient.LatestPlayerImage.Cash;

                Program.Handle("click ChallengeCounterButton");
                // A tap on the finished counter opens the challenge results popup rather than the
                // challenge popup.
                Assert.True(Engine.RunUntil(() => JellyServiceLocator.GameplayContext.GetInstance<IPopupManager>().LastOpenedPopup == PopupNamesType.GenericChallengeResults, 30f));
                // The bottom button claims the challenge's gifts.
                Program.Handle("click BottomButton");
                Assert.True(Engine.RunUntil(() => JellyServiceLocator.TraceLogManager.GetLog().Contains("Challenge gifts claimed"), 30f));
                // the popup plays its close animation and closes
                Assert.True(Engine.RunUntil(() => UnityEngine.Object.FindObjectOfType<PirateKings.Assets.Scripts.Framework.Views.Challenges.GenericChallengeResultsPopupView>() == null, 30f));
                // the back key closes the session's promo popup, still open under it
                var promo = UnityEngine.Object.FindObjectOfType<PirateKings.Framework.Views.PromoPopupView>();
                // The promo instance was captured first, so the check below waits for that popup
                // to close even if another one opens.
                Program.Handle("key Escape");
                Assert.True(Engine.RunUntil(() => !UnityEngine.Object.FindObjectsOfType<PirateKings.Framework.Views.PromoPopupView>().Contains(promo), 30f));
                // the participation tier's prize
                Assert.Equal(cash + 10000, JellyServiceLocator.CkmClient.LatestPlayerImage.Cash);
                // After the claim the challenge counter is gone from the scene.
                Assert.Null(UnityEngine.Object.FindObjectOfType<PirateKings.Framework.Views.ChallengeCounterView>());
            }
        }

        [Fact]
        public void TheTournamentCountersTapShowsTheLeaderboardAndOnceEndedItsClaimCreditsThePrize()
        {
            using (var server = GameServer.Start())
            {
                server.EventSeconds = 1;
                StartTests.LogInAsGuest(server);
                // The one-second event has ended by the time the game logs in again.
                ComeBackLater(server, 1);
                long cash = JellyServiceLocator.CkmClient.LatestPlayerImage.Cash;

                Program.Handle("click TournamentCounterButton");
                // TryClick succeeds only once the claim button can be clicked, so the poll waits
                // for the leaderboard to load.
                Assert.True(Engine.RunUntil(() => Program.TryClick("ClaimButton"), 30f));
                Assert.Contains("GetTournamentLeaderboard", server.ReceivedCalls);
                Assert.True(Engine.RunUntil(() => UnityEngine.Object.FindObjectOfType<PirateKings.Framework.Views.TournamentCounterView>() == null, 30f));
                Assert.Contains("ClaimTournament", server.ReceivedCalls);
                // The claim credits 20000 cash to the amount read before the tap.
                Assert.Equal(cash + 20000, JellyServiceLocator.CkmClient.LatestPlayerImage.Cash);
            }
        }

        [Fact]
        public void AnAttacksChallengePointsReachTheCounterWhenTheNextSpinEnds()
        {
            using (var server = GameServer.Start())
            {
                UnityEngine.PlayerPrefs.SetInt("TutorialState", (int)TutorialManager.TutorialState.Ended);
                StartTests.LogInAsGuest(server);
                var challengeService = JellyServiceLocator.GameplayContext.GetInstance<IChallengeService>();
                Assert.True(Engine.RunUntil(() => challengeService.IsInitialized, 30f));
                Challenge challenge = null;
                // The challenge is filled in when the promise resolves; the polls below read it
                // after that.
                challengeService.GetChallengeInfo().Then(c => challenge = c);

                // an attack on a random pirate's ship: the server's answer carries the challenge points it earned
                server.AddPlayer("Blackbeard");
                server.NextSegmentType = "Attack";
                Program.Handle("click PirateKingsButton");
                Assert.True(Engine.RunUntil(() => AttackManager.Instance.CurrentTarget != null, 60f));
                Program.Handle("click ShipsTargetButton");
                // The attack earns the server's points for one attack, counted at once in the
                // challenge's score.
                Assert.True(Engine.RunUntil(() => challenge.CurrentPlayerScore == GameServer.ChallengePointsPerAttack, 60f));
                // held while on the attack screen; a tap closes its result, and the next spin's end hands them to the counter
                Assert.True(challenge.HasUnconsumedPoints);
                Program.Handle("click ActionPopup");
                // The next spin lands on cash, so its end hands the held points to the counter.
                server.NextSegmentType = "Cash";
                Program.Handle("wait 5");
                Program.Handle("click PirateKingsButton");
                var counter = UnityEngine.Object.FindObjectOfType<PirateKings.Framework.Views.ChallengeCounterView>();
                // The counter's ScoreText shows the points as a plain number.
                Assert.True(Engine.RunUntil(() => Text(counter, "ScoreText") == GameServer.ChallengePointsPerAttack.ToString(), 30f));
                Assert.False(challenge.HasUnconsumedPoints);
            }
        }

        [Fact]
        public void TheChallengeCounterShowsForTheRunningChallengeAndATapOpensItsPopup()
        {
            using (var server = GameServer.Start())
            {
                // a player past the tutorial (the counter stays hidden during it)
                UnityEngine.PlayerPrefs.SetInt("TutorialState", (int)TutorialManager.TutorialState.Ended);
                StartTests.LogInAsGuest(server);
                // Past the tutorial, the counter enters its running state for challenge_1, which
                // the trace log reports.
                Assert.True(Engine.RunUntil(() => JellyServiceLocator.TraceLogManager.GetLog().Contains("Challenge counter bar is set to RUNNING state. ChallengeId=challenge_1"), 30f));
                var counter = UnityEngine.Object.FindObjectOfType<PirateKings.Framework.Views.ChallengeCounterView>();
                Assert.True(counter.IsVisible);

                // a tap opens the challenge's popup, dressed from its asset bundle (loaded from the configured address)
                Program.Handle("click ChallengeCounterButton");
                Assert.True(Engine.RunUntil(() => JellyServiceLocator.GameplayContext.GetInstance<IPopupManager>().LastOpenedPopup == PopupNamesType.GenericChallenge, 30f));
                // Opening the popup fetches the challenge's asset bundle from the server.
                Assert.Contains("ChallengeBundles", server.ReceivedCalls);

                // the back key closes it, and the wheel takes a touch again
                Program.Handle("key Escape");
                Assert.True(Engine.RunUntil(() => UnityEngine.Object.FindObjectOfType<PirateKings.Assets.Scripts.Framework.Views.Challenges.GenericChallengePopupView>() == null, 30f));
                Program.Handle("click PirateKingsButton");
                // A SpinWheel call shows the wheel took the touch once the popup was gone.
                Assert.True(Engine.RunUntil(() => server.ReceivedCalls.Contains("SpinWheel"), 30f));
            }
        }

    }
}
