using System.Threading;
using GameServerStandIn;
using JellyTools;
using PirateKings.Assets.Scripts.Framework.DataTypes.Powerups;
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
            SaveManager.LoadPlayerPrefs();
        }

        private static LoginResponse LogInAsGuest(GameServer server)
        {
            StartTests.StartGame(server);
            LoginResponse loggedIn = null;
            JellyServiceLocator.GameplayEventBus.OnLoggedIn += response => loggedIn = response;
            Assert.True(Engine.RunUntil(() => Program.TryClick("PlayAsGuestButton"), 30f));
            Assert.True(Engine.RunUntil(() => loggedIn != null, 120f), string.Join(", ", server.ReceivedCalls));
            return loggedIn;
        }

        [Fact]
        public void ATimedSpinCapPowerupRaisesTheSpinBarCapUntilItRunsOut()
        {
            using (var server = GameServer.Start())
            {
                server.NewPlayerPowerupSeconds["SpinBarCapPowerup"] = 10;
                LogInAsGuest(server);

                Assert.True(Engine.RunUntil(() => JellyServiceLocator.PowerupManager.IsPowerupActive(PowerupType.SpinCap), 10f),
                    string.Join(", ", server.ReceivedCalls));
                Assert.Contains("GetPowerups", server.ReceivedCalls);
                Assert.True(Engine.RunUntil(() => SpinBar.Instance.MaxSpins == 2 * GameServer.MaxSpins, 10f));
                Assert.True(SpinBar.Instance.IsSpinsCapTextureOn);

                PowerupType stopped = PowerupType.CashMultiplier;
                JellyServiceLocator.PowerupManager.PowerupStopped += type => stopped = type;
                // the powerup counts down in real seconds
                Assert.True(Engine.RunUntil(() => { Thread.Sleep(5); return stopped == PowerupType.SpinCap && !SpinBar.Instance.IsSpinsCapTextureOn; }, 1200f));
                Assert.False(JellyServiceLocator.PowerupManager.IsPowerupActive(PowerupType.SpinCap));
                Assert.Equal(GameServer.MaxSpins, SpinBar.Instance.MaxSpins);
            }
        }
    }
}
