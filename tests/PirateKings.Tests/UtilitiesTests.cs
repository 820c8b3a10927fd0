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
            SaveManager.LoadPlayerPrefs();
        }

        [Fact]
        public void TheSessionEventReachesTheMixpanelAndSqsAddresses()
        {
            using (var server = GameServer.Start())
            {
                StartTests.LogInAsGuest(server);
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
        public void TheMainThemeLoopsOnceTheGameRuns()
        {
            using (var server = GameServer.Start())
            {
                StartTests.LogInAsGuest(server);
                var music = GameObject.Find("Music source").GetComponent<AudioSource>();

                Assert.True(music.isPlaying);
                Assert.True(music.loop);
                Assert.Equal(AudioManager.Instance.MusicVolume, music.volume);
                Assert.True(AudioManager.Instance.MusicVolume > 0f, "volume " + AudioManager.Instance.MusicVolume + " clip " + music.clip);
            }
        }
    
        [Fact]
        public void AnAutomationQueryReadsTheRunningGameByNameAndThroughTheScoreHandler()
        {
            using (var server = GameServer.Start())
            {
                LoginResponse loggedIn = StartTests.LogInAsGuest(server);
                var engine = new JaldeLia.TestingAutomation.Queries.QueryEngine();
                engine.RegisterExtendedQueryHandler(new PirateKings.Assets.UnityTestingAutomation.GameSpecific.ScoreExtendedQueryHandler());

                var byName = engine.Query(new JaldeLia.TestingAutomation.Queries.QueryRequest
                {
                    QueryType = JaldeLia.TestingAutomation.Queries.QueryType.ByShorName,
                    QueryString = "GameManager",
                    MemberComponentName = "GameManager",
                    ReadMembers = new[] { "IsInit" }
                });
                Assert.Equal("True", byName.Results.Single().Members["IsInit"]);

                var score = engine.Query(new JaldeLia.TestingAutomation.Queries.QueryRequest
                {
                    QueryType = JaldeLia.TestingAutomation.Queries.QueryType.Extended,
                    QueryString = "TopRightPanel"
                });
                Assert.Equal(loggedIn.PlayerState.Shields.ToString(), score.Results.Single().Members["Shields"]);
            }
        }
    
        [Fact]
        public void OnceLoggedInTheAtlasGivesEachAvatarItsCellAndAnUnknownOneTheQuestionMark()
        {
            using (var server = GameServer.Start())
            {
                StartTests.LogInAsGuest(server);
                var atlas = AtlasManager.Instance;

                // 4 columns of 5 rows: avatar 5 is the 6th cell, second column of the second row
                Assert.Equal(new Rect(0.25f, 0.2f, 0.25f, 0.2f), atlas.GetAvatarRect(5));
                Assert.Equal(atlas.GetAvatarRect(17), atlas.GetAvatarRect(200));
                Assert.Equal(atlas.GetFlagRect(19), atlas.GetFlagRect(200));
                Assert.True(atlas.GetFlagRect(0).width < 0.25f);
            }
        }

        [Fact]
        public void SharingMyCodeFromTheInvitePopupPostsTheShareLinkThroughFacebook()
        {
            using (var server = GameServer.Start())
            {
                StartTests.LogInAsGuest(server);
                var log = new System.Collections.Generic.List<string>();
                System.Action<JellyTools.Logs.LogLevelType, string> listener = (level, text) => log.Add(text);
                JellyTools.Logs.JellyLog.ReceivedLog += listener;
                // the game logs errors only: the test turns its log up to read the share
                Debugger.InitLogger(Debugger.LogType.Console, Debugger.LogLevelType.Log);
                JellyTools.Logs.JellyLog.MinLogLevel = JellyTools.Logs.LogLevelType.Log;
                try
                {
                    Object.FindObjectOfType<AddMatiesView>().OnButtonClick();
                    Assert.True(Engine.RunUntil(() => Object.FindObjectOfType<InviteMatiesPopupView>() != null, 30f));
                    Engine.RunFrames(30);
                    Object.FindObjectOfType<InviteMatiesPopupView>().ShareMyCodeClickedFromUI("WhatsApp");

                    // the server's share link goes into the message, and the feed dialog answers (no one logged in to Facebook)
                    Assert.True(Engine.RunUntil(() => log.Any(text => text.Contains("ShareGameManager: share of 'Pirate Kings' not posted")), 30f),
                        string.Join(", ", server.ReceivedCalls));
                    Assert.Contains(server.ReceivedCalls, call => call == "GetPlayerShareLink");
                    Assert.Contains(log, text => text.Contains("ShareGameManager: sharing 'Pirate Kings': Let’s be mateys: http://127.0.0.1:") && text.Contains("/Invite/"));
                }
                finally
                {
                    JellyTools.Logs.JellyLog.ReceivedLog -= listener;
                    Debugger.InitLogger(Debugger.LogType.Console, Debugger.LogLevelType.Error);
                    JellyTools.Logs.JellyLog.MinLogLevel = JellyTools.Logs.LogLevelType.Error;
                }
            }
        }

        [Fact]
        public void OnceLoggedInTheOrganicInstallsAttributionFromAppsFlyerIsLogged()
        {
            var log = new System.Collections.Generic.List<string>();
            System.Action<JellyTools.Logs.LogLevelType, string> listener = (level, text) => log.Add(text);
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
                Vector3 fingerTip = assets.Hand.transform.position + assets.FingerTip.transform.localPosition;
                Assert.Equal(CameraManager.WorldPointToGUIPoint(JellyServiceLocator.PirateKingsButton.ButtonTransform.position + Vector3.up), fingerTip);
            }
        }
    }
}
