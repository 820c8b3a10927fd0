/*
 * Each test starts a local game server, logs in as a guest through StartTests.LogInAsGuest and
 * then pumps the engine with Engine.RunUntil until a condition holds or its time limit runs out.
 * Most checks read server.ReceivedCalls, the ordered names of the calls the server received. One
 * test changes a shared build setting and a static log event, and it puts both back in a finally
 * block.
 */
using System.Linq;
using GameServerStandIn;
using JellyTools;
using PirateKings.Assets.Scripts.Framework.Views.Popups;
using PirateKings.Host;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace PirateKings.Tests
{
    /// <summary>Analytics, tracking, Facebook, sound, settings and the other utilities, reached from the running game.</summary>
    public class UtilitiesTests : EngineTest
    {
        public UtilitiesTests()
        {
            // xUnit builds a new instance for every test, so the player prefs are loaded again
            // before each one.
            SaveManager.LoadPlayerPrefs();
        }

        [Fact]
        public void TheSessionEventReachesTheMixpanelAndSqsAddresses()
        {
            using (var server = GameServer.Start())
            {
                StartTests.LogInAsGuest(server);
                // Both call names must arrive within the 30f limit, in either order; on failure
                // the message lists every call received.
                Assert.True(Engine.RunUntil(() => server.ReceivedCalls.Contains("SQSTracking") && server.ReceivedCalls.Contains("jdp"), 30f),
                    string.Join(", ", server.ReceivedCalls));
                Assert.True(AnalyticsManager.SuperProperties.Count > 0);
            }
        }

        [Fact]
        public void TheStartPostsItsTelemetryStepsToTheCloudAnalyticsServer()
        {
            using (var server = GameServer.Start())
            {
                StartTests.LogInAsGuest(server);
                // the steps after the login (login complete, loading the main scene, game loaded) follow it
                Assert.True(Engine.RunUntil(() => server.ReceivedCalls.Skip(server.ReceivedCalls.IndexOf("Login")).Count(call => call == "CloudAnalytics") >= 2, 30f),
                    string.Join(", ", server.ReceivedCalls));
                // and the steps before it (application start, prelogin data received, Facebook init...) came first
                Assert.True(server.ReceivedCalls.Take(server.ReceivedCalls.IndexOf("Login")).Count(call => call == "CloudAnalytics") >= 3);
            }
        }
    
        [Fact]
        public void AnAutomationQueryReadsTheRunningGameByNameAndThroughTheScoreHandler()
        {
            using (var server = GameServer.Start())
            {
                LoginResponse loggedIn = StartTests.LogInAsGuest(server);
                var engine = new JaldeLia.TestingAutomation.Queries.QueryEngine();
                // the game's log since the engine was made, read before any handler is registered
                Debug.Log("automation marker");
                // The marker is logged after the query engine exists, so the Logs query must
                // return it.
                var logs = engine.Query(new JaldeLia.TestingAutomation.Queries.QueryRequest { QueryType = JaldeLia.TestingAutomation.Queries.QueryType.Logs });
                Assert.Contains("automation marker", logs.Results.Single().Logs);
                // The Extended query below is answered through this handler, so it has to be
                // registered first.
                engine.RegisterExtendedQueryHandler(new PirateKings.Assets.UnityTestingAutomation.GameSpecific.ScoreExtendedQueryHandler());

                var byName = engine.Query(new JaldeLia.TestingAutomation.Queries.QueryRequest
                {
                    QueryType = JaldeLia.TestingAutomation.Queries.QueryType.ByShorName,
                    QueryString = "GameManager",
                    MemberComponentName = "GameManager",
                    ReadMembers = new[] { "IsInit" }
                });
                // Member values come back as text, which is why the expected value is "True"
                // rather than true.
                Assert.Equal("True", byName.Results.Single().Members["IsInit"]);

                var score = engine.Query(new JaldeLia.TestingAutomation.Queries.QueryRequest
                {
                    QueryType = JaldeLia.TestingAutomation.Queries.QueryType.Extended,
                    QueryString = "TopRightPanel"
                });
                // The shield count shown by the panel must match the one the server sent in the
                // login response.
                Assert.Equal(loggedIn.PlayerState.Shields.ToString(), score.Results.Single().Members["Shields"]);
            }
        }
    
        [Fact]
        public void OnceLoggedInTheOrganicInstallsAttributionFromAppsFlyerIsLogged()
        {
            var log = new System.Collections.Generic.List<string>();
            System.Action<JellyTools.Logs.LogLevelType, string> listener = (level, text) => log.Add(text);
            // The listener gathers every log text so the attribution line can be searched for
            // after login.
            JellyTools.Logs.JellyLog.ReceivedLog += listener;
            var build = JellyTools.Configuration.Data.ConfigurationSettings.Instance.Data.GetConfigurable<JellyTools.Configuration.BuiltIn.BuildConfiguration>();
            build.IsProduction = false; // the host's --development: the game logs its steps
            try
            {
                using (var server = GameServer.Start())
                {
                    StartTests.LogInAsGuest(server);
                    Assert.Contains(log, text => text.Contains(">>> AppsFlyer | Attribution data received: [{\"af_status\":\"Organic\""));
                }
            }
            finally
            {
                // The flag is restored and the listener removed even if the assertion fails, so
                // later tests keep production logging and stop adding to this list.
                build.IsProduction = true;
                JellyTools.Logs.JellyLog.ReceivedLog -= listener;
            }
        }

        [Fact]
        public void ANewPlayersTutorialHandPointsAtTheSpinButton()
        {
            using (var server = GameServer.Start())
            {
                StartTests.LogInAsGuest(server);
                var assets = TutorialAssets.Instance;

                Assert.True(Engine.RunUntil(() => assets.Hand.GetComponent<GUIFader>().IsVisible, 5f));
                // The fingertip's world position is the hand's position plus the fingertip's local
                // offset.
                Vector3 fingerTip = assets.Hand.transform.position + assets.FingerTip.transform.localPosition;
                // The hand must point at the GUI point one unit above the spin button, compared
                // with Vector3 equality.
                Assert.Equal(CameraManager.WorldPointToGUIPoint(JellyServiceLocator.PirateKingsButton.ButtonTransform.position + Vector3.up), fingerTip);
            }
        }
    }
}
