using GameServerStandIn;
using JellyTools;
using PirateKings.Framework.DataTypes.MiniGames;
using PirateKings.Framework.DataTypes.MiniGames.PickUntilFail;
using PirateKings.Framework.Helpers;
using PirateKings.Framework.Signals.MiniGames;
using PirateKings.Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using Xunit;
using System.Collections.Generic;
using System.Linq;
using JellyTools.Billing.Engines.NativeStoreEngine;
using JellyTools.Billing.Misc;
using PirateKings.Assets.Scripts.Framework.DataTypes.Billing;
using PirateKings.Assets.Scripts.Web_Service.ServerObjects.Responses;

namespace PirateKings.Tests
{
    /// <summary>The mini games, launched in the running game: pick-until-fail and the three chests after a purchase.</summary>
    public class MiniGameTests : EngineTest
    {
        public MiniGameTests()
        {
            SaveManager.LoadPlayerPrefs();
        }

        /// <summary>Starts the game, logs in as a guest and waits for the mini-game launcher; returns the login.</summary>
        private static LoginResponse LogIn(GameServer server)
        {
            LoginResponse loggedIn = StartTests.LogInAsGuest(server);
            Assert.True(Engine.RunUntil(() => SceneManager.GetSceneByBuildIndex(5).isLoaded, 120f));
            Engine.RunSeconds(2f); // the scenes' contexts start
            return loggedIn;
        }

        [Fact]
        public void TheEggGameTheLoginOffersIsPlayedToItsEndPopupWhoseClaimPaysThePrizeAndUnloadsItsScene()
        {
            using (var server = GameServer.Start())
            {
                LogIn(server);
                // the third session opens with the egg game
                PowerupsChallengesTournamentsTests.ComeBackLater(server, 0);
                PowerupsChallengesTournamentsTests.ComeBackLater(server, 0);
                Program.Handle("click StartMiniGameButton");
                Assert.True(Engine.RunUntil(() => SceneManager.GetSceneByBuildIndex(6).isLoaded, 30f));
                var game = JellyServiceLocator.MiniGameLauncherContext.GetInstance<MiniGamePickUntilFailData>();
                long cash = JellyServiceLocator.CkmClient.LatestPlayerImage.Cash;

                int picks = 0;
                while (picks < 15 && Engine.RunUntil(() => Program.TryClick("ItemButton"), 10f)) picks++;
                // a claim the server doesn't answer can be tapped again
                Program.Handle("server down");
                Program.Handle("click ClaimButton");
                Program.Handle("wait 5");
                Program.Handle("server up");
                Program.Handle("click ClaimButton");
                Assert.True(Engine.RunUntil(() => !JellyServiceLocator.MiniGameManager.IsMiniGameRunning && !SceneManager.GetSceneByBuildIndex(6).isLoaded, 30f));
                Assert.Equal(cash + game.TotalWonAmountMultiplied, JellyServiceLocator.CkmClient.LatestPlayerImage.Cash);
                Assert.Contains("ClaimMiniGamePickUntilFail", server.ReceivedCalls);
            }
        }

        [Fact]
        public void AfterAPaidPurchaseThePickedChestRevealsItsRewardAndTheMissedOnesAndItsClaimIsCredited()
        {
            NativeStoreBillingEngine.AnswersPaid = true;
            try
            {
                using (var server = GameServer.Start())
                {
                    LogIn(server);
                    Assert.Equal(BuyProductResultType.Success, PopupStoreTests.Buy(server, new List<PurchaseProgressStateType>()));
                    Player before = JellyServiceLocator.CkmClient.LatestPlayerImage, after = null;
                    long cash = before.Cash, spins = before.Spins;
                    // the claim's answer (the game's spin timer later writes its own spin count back into the image)
                    JellyServiceLocator.CkmClient.OnServerResponse += r => { if (r is Mgap3ChestsResponse) after = r.PlayerState; };

                    // the paid item earns the three chests: they open at once
                    Assert.True(Engine.RunUntil(() => Program.TryClick("Chest1"), 30f));
                    // the picked chest's reward (shown on it and on the picked-chest display) and the two missed ones, one reward each
                    var contents = Object.FindObjectsOfType<MGAPChestContentsView>();
                    Assert.True(Engine.RunUntil(() => contents.Count(c => c.GetComponentsInChildren<Transform>().Count(t => t.name.EndsWith("Container") && t.gameObject.activeSelf) == 1) == 4, 30f));
                    Assert.True(Program.TryClick("ClaimButton"));
                    Assert.True(Engine.RunUntil(() => !JellyServiceLocator.MiniGameManager.IsMiniGameRunning && !SceneManager.GetSceneByBuildIndex(7).isLoaded, 30f));

                    Assert.True(after.Cash > cash || after.Spins > spins);
                    Assert.Contains("GetAndClaimMiniGameAfterPurchase", server.ReceivedCalls);
                }
            }
            finally
            {
                NativeStoreBillingEngine.AnswersPaid = false;
            }
        }
    }
}