using System.Linq;
using GameServerStandIn;
using JellyTools;
using PirateKings.Host;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace PirateKings.Tests
{
    /// <summary>The program's start: scene 0, the preloader, login, the game scenes, as the host runs them.</summary>
    public class StartTests : EngineTest
    {
        public StartTests()
        {
            // a new run: the saved login is read again from this test's own (empty) saved data
            SaveManager.LoadPlayerPrefs();
        }

        internal static void StartGame(GameServer server)
        {
            Program.UseServer(server);
            Scenes.RegisterAll();
            Engine.LoadFirstScene();
        }

        /// <summary>Starts the game and logs in a new player with the first-run guest button, as a user does.</summary>
        internal static LoginResponse LogInAsGuest(GameServer server)
        {
            StartGame(server);
            LoginResponse loggedIn = null;
            JellyServiceLocator.GameplayEventBus.OnLoggedIn += response => loggedIn = response;
            Assert.True(Engine.RunUntil(() => Program.TryClick("PlayAsGuestButton"), 30f));
            Assert.True(Engine.RunUntil(() => loggedIn != null, 120f), string.Join(", ", server.ReceivedCalls));
            return loggedIn;
        }

        [Fact]
        public void ANewPlayerLogsInAsGuestAndReachesTheRunningGame()
        {
            using (var server = GameServer.Start())
            {
                LoginResponse loggedIn = LogInAsGuest(server);

                Assert.Contains("Login", server.ReceivedCalls);
                Assert.True(Object.FindObjectOfType<GameManager>().IsInit);
                Assert.Equal(loggedIn.Key, SaveManager.RegularSecretKey);
            }
        }
    

        [Fact]
        public void WithTheServerDownTheLoginOffersARetryThatReconnectsOnceItIsBack()
        {
            int port;
            using (var down = GameServer.Start())
            {
                port = new System.Uri(down.Address).Port;
                Program.UseServer(down);
            }
            Scenes.RegisterAll();
            Engine.LoadFirstScene();
            LoginResponse loggedIn = null;
            JellyServiceLocator.GameplayEventBus.OnLoggedIn += response => loggedIn = response;

            Assert.True(Engine.RunUntil(() => Program.TryClick("PlayAsGuestButton"), 30f));
            Assert.True(Engine.RunUntil(() => GameObject.Find("OkButton") != null, 120f));
            Assert.Null(LoginResponseContainer.LoginResponse);

            using (var server = GameServer.Start(port))
            {
                Assert.True(Engine.RunUntil(() => Program.TryClick("OkButton"), 30f));
                Assert.True(Engine.RunUntil(() => loggedIn != null, 120f));
                Assert.Contains("Login", server.ReceivedCalls);
            }
        }
    }
}
