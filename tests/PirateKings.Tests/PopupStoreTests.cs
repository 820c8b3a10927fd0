using GameServerStandIn;
using JellyTools;
using PirateKings.Framework.Views;
using PirateKings.Host;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace PirateKings.Tests
{
    /// <summary>Popups, CRM promo popups, the store and in-app purchases, reached from the running game.</summary>
    public class PopupStoreTests : EngineTest
    {
        public PopupStoreTests()
        {
            SaveManager.LoadPlayerPrefs();
        }

        private static void LogIn(GameServer server)
        {
            StartTests.StartGame(server);
            LoginResponse loggedIn = null;
            JellyServiceLocator.GameplayEventBus.OnLoggedIn += response => loggedIn = response;
            Assert.True(Engine.RunUntil(() => Program.TryClick("PlayAsGuestButton"), 30f));
            Assert.True(Engine.RunUntil(() => loggedIn != null, 120f));
            Engine.RunSeconds(5f);
        }

        [Fact]
        public void TheBackKeyWithNoPopupOpenShowsTheExitPopupWhoseExitQuits()
        {
            using (var server = GameServer.Start())
            {
                LogIn(server);
                Engine.PressKey(KeyCode.Escape);
                Assert.True(Engine.RunUntil(() => Object.FindObjectOfType<ExitApplicationPopupView>() != null, 30f));
                Object.FindObjectOfType<ExitApplicationPopupView>().OnExitClick();
                Assert.True(Engine.RunUntil(() => Engine.IsQuitting, 30f));
            }
        }
    }
}
