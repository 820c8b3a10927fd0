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
            StartTests.StartGame(server);
            LoginResponse loggedIn = null;
            JellyServiceLocator.GameplayEventBus.OnLoggedIn += response => loggedIn = response;
            Assert.True(Engine.RunUntil(() => Program.TryClick("PlayAsGuestButton"), 30f));
            Assert.True(Engine.RunUntil(() => loggedIn != null && SceneManager.GetSceneByBuildIndex(5).isLoaded, 120f));
            Engine.RunUntil(() => false, 2f); // the scenes' contexts start
            return loggedIn;
        }

        /// <summary>Launches the pick-until-fail game the server offered at login, as the game does (MiniGameManager).</summary>
        private static MiniGamePickUntilFailData LaunchOfferedPickUntilFail(LoginResponse login)
        {
            Assert.Equal(MiniGameNameType.PickUntilFail, MiniGamesHelper.GetMiniGameToPlay(login));
            var data = new MiniGamePickUntilFailData(login.MgpufData.MgpufInfo);
            JellyServiceLocator.MiniGameManager.StartMiniGame(new StartPickUntilFailRequest(data));
            return data;
        }

        [Fact]
        public void LaunchingAMiniGameLoadsItsSceneAdditivelyAfterTheStartPopupAndUnloadsItAfterTheEndPopup()
        {
            using (var server = GameServer.Start())
            {
                LaunchOfferedPickUntilFail(LogIn(server));

                Assert.True(Engine.RunUntil(() => Program.TryClick("StartMiniGameButton"), 30f));
                Assert.True(Engine.RunUntil(() => SceneManager.GetSceneByBuildIndex(6).isLoaded, 30f));
                Assert.True(SceneManager.GetSceneByBuildIndex(5).isLoaded);
                Assert.True(JellyServiceLocator.MiniGameManager.IsMiniGameRunning);

                // the mini game reports its end as its mediator does; the end popup's claim closes it
                JellyServiceLocator.MiniGameLauncherContext.GetInstance<PickUntilFailMiniGamePlayedSignal>().Dispatch();
                Assert.True(Engine.RunUntil(() => Program.TryClick("ClaimButton"), 30f));
                Assert.True(Engine.RunUntil(() => !JellyServiceLocator.MiniGameManager.IsMiniGameRunning, 30f));
                Assert.False(SceneManager.GetSceneByBuildIndex(6).isLoaded);
                Assert.True(SceneManager.GetSceneByBuildIndex(5).isLoaded);
            }
        }

        [Fact]
        public void PickingEggsUntilTheGameEndsThenClaimingPaysTheServersPrize()
        {
            using (var server = GameServer.Start())
            {
                LoginResponse login = LogIn(server);
                LaunchOfferedPickUntilFail(login);
                Assert.True(Engine.RunUntil(() => Program.TryClick("StartMiniGameButton"), 30f));
                Assert.True(Engine.RunUntil(() => SceneManager.GetSceneByBuildIndex(6).isLoaded, 30f));
                long cash = JellyServiceLocator.CkmClient.LatestPlayerImage.Cash;

                int picks = 0;
                while (picks < 15 && Engine.RunUntil(() => Program.TryClick("ItemButton"), 3f)) picks++;
                Assert.True(Engine.RunUntil(() => Program.TryClick("ClaimButton"), 30f));
                Assert.True(Engine.RunUntil(() => JellyServiceLocator.CkmClient.LatestPlayerImage.Cash != cash, 30f));

                Assert.Equal(cash + login.MgpufData.MgpufInfo.MultipliedPrizeAmount, JellyServiceLocator.CkmClient.LatestPlayerImage.Cash);
                Assert.Contains("ClaimMiniGamePickUntilFail", server.ReceivedCalls);
            }
        }
    }
}
