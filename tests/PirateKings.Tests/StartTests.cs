/*
 * Runs the program from its first scene through login, as the host does, and checks what a player
 * meets: a guest login, a retry while the server is down, the update popup for an old client, the
 * exit popup, a short pause and the input lock. StartGame points the program at the server,
 * registers the scenes and loads scene 0, and has to run before any UI command. LogInAsGuest adds
 * a login listener, clicks the guest button once it exists and returns the login response; the
 * other test classes use it as their way into the game.
 */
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
            // The server is set before any scene loads, so the first requests go to it.
            Program.UseServer(server);
            Scenes.RegisterAll();
            Engine.LoadFirstScene();
        }

        /// <summary>Starts the game and logs in a new player with the first-run guest button, as a user does.</summary>
        internal static LoginResponse LogInAsGuest(GameServer server)
        {
            StartGame(server);
            LoginResponse loggedIn = null;
            // The listener is added before the click so the response can't be missed.
            JellyServiceLocator.GameplayEventBus.OnLoggedIn += response => loggedIn = response;
            // TryClick is retried until the button exists and the click lands, for up to 30
            // seconds.
            Assert.True(Engine.RunUntil(() => Program.TryClick("PlayAsGuestButton"), 30f));
            // On timeout the failure message lists the calls the server did receive.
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
                // The login's key is the one kept as the saved secret key.
                Assert.Equal(loggedIn.Key, SaveManager.RegularSecretKey);
            }
        }
    

        [Fact]
        public void WithTheServerDownTheLoginOffersARetryThatLogsInOnceTheServerIsUp()
        {
            using (var server = GameServer.Start())
            {
                StartGame(server);
                LoginResponse loggedIn = null;
                JellyServiceLocator.GameplayEventBus.OnLoggedIn += response => loggedIn = response;

                // The server goes down before the click, so the first login attempt fails and the
                // retry popup appears.
                Program.Handle("server down");
                Program.Handle("click PlayAsGuestButton");
                Program.Handle("wait 10");
                Assert.NotNull(GameObject.Find("RetryConnectionMobile"));
                // No response is stored while the login is failing.
                Assert.Null(LoginResponseContainer.LoginResponse);

                Program.Handle("server up");
                // With the server up again, OK on the retry popup tries the login once more.
                Program.Handle("click OkButton");
                Program.Handle("wait 10");
                Assert.NotNull(loggedIn);
                Assert.True(Object.FindObjectOfType<GameManager>().IsInit);
            }
        }

        [Fact]
        public void AnOlderGameVersionIsShownTheUpdatePopupWhoseButtonOpensTheStorePage()
        {
            var log = new System.Collections.Generic.List<string>();
            Application.logMessageReceived += (message, trace, type) => log.Add(message);
            // A minimum version of 999 is above the client's own, so the server answers with
            // OldGameClient; ReadArguments returns true when it accepts the arguments.
            Assert.True(Program.ReadArguments(new[] { "--min-game-version", "999" }));
            try
            {
                using (var server = GameServer.Start())
                {
                    StartGame(server);
                    Program.Handle("click PlayAsGuestButton");
                    Program.Handle("wait 10");
                    Assert.NotNull(GameObject.Find("UpdateClient"));
                    Assert.Equal(ErrorCodeType.OldGameClient, LoginResponseContainer.LoginResponse.ErrorCode);

                    Program.Handle("click OkButton");
                    // The store page request shows up in the log as an OpenURL line, and the popup
                    // stays open afterwards.
                    Assert.Contains("Application.OpenURL: market://details?id=com.jellybtn.pirateking", log);
                    Assert.NotNull(GameObject.Find("UpdateClient"));
                }
            }
            finally
            {
                // An empty argument list clears the minimum version for the tests that follow.
                Program.ReadArguments(new string[0]);
            }
        }

        [Fact]
        public void EscapeOpensTheExitPopupWhoseExitQuitsTheGame()
        {
            using (var server = GameServer.Start())
            {
                LogInAsGuest(server);
                Program.Handle("key Escape");
                Program.Handle("wait 2");
                var popup = Object.FindObjectOfType<PirateKings.Framework.Views.ExitApplicationPopupView>();
                Assert.True(popup.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Shown")); // faded in

                Program.Handle("click ExitButton");
                // The exit button sets the engine's quitting flag.
                Assert.True(Engine.IsQuitting);
            }
        }

        [Fact]
        public void APauseShorterThanTheScenesReconnectTimeResumesWithoutANewLogin()
        {
            using (var server = GameServer.Start())
            {
                LogInAsGuest(server);
                Program.Handle("pause");
                Program.Handle("resume");
                Program.Handle("wait 5");
                // Exactly one Login call means the resume reused the session.
                Assert.Single(server.ReceivedCalls, "Login");
            }
        }

        /// <summary>A touch goes through the game's input lock: the wheel takes none while the exit popup is up.</summary>
        [Fact]
        public void ATouchOnTheWheelWhileTheExitPopupLocksTheInputIsLost()
        {
            using (var server = GameServer.Start())
            {
                LogInAsGuest(server);
                Program.Handle("wait 5");
                Program.Handle("key Escape"); // the touch right after the key: the popup is up by then
                Program.Handle("click PirateKingsButton");
                Program.Handle("wait 2");
                // The wheel touched under the popup sent no spin.
                Assert.DoesNotContain("SpinWheel", server.ReceivedCalls);

                // Closing the popup releases the lock, so the same touch now sends SpinWheel.
                Program.Handle("click PlayButton");
                Program.Handle("wait 2");
                Program.Handle("click PirateKingsButton");
                Program.Handle("wait 2");
                Assert.Contains("SpinWheel", server.ReceivedCalls);
            }
        }
    }
}
