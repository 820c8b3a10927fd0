using GameServerStandIn;
using JellyTools;
using PirateKings.Host;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;
using PirateKings.Assets.Scripts.Framework.Services.Billing;
using JellyTools.Billing;
using JellyTools.Billing.Misc;
using PirateKings.Framework.Services.Billing;
using JellyTools.Billing.Engines.NativeStoreEngine;
using PirateKings.Framework.Views;

namespace PirateKings.Tests
{
    /// <summary>The message and small popups, reached from the running game.</summary>
    public class MessagePopupTests : EngineTest
    {
        public MessagePopupTests()
        {
            // xUnit creates a new instance for each test, so this reload runs before every test in
            // the class.
            SaveManager.LoadPlayerPrefs();
        }


        /// <summary>
        /// Logs in past the tutorial, then runs the engine five seconds so the game settles before
        /// the test acts.
        /// </summary>
        private static void LogIn(GameServer server)
        {
            // Written before the guest login starts the game, so the game comes up with the
            // tutorial already ended.
            PlayerPrefs.SetInt("TutorialState", (int)TutorialManager.TutorialState.Ended);
            StartTests.LogInAsGuest(server);
            Engine.RunSeconds(5f);
        }

        [Fact]
        public void SpinningWithNoSpinsShowsTheOutOfSpinsPopupCountingDownToTheNextSpins()
        {
            using (var server = GameServer.Start())
            {
                // The new player starts with no spins. The second argument is the wait before the
                // next spins, which the countdown check below reads as seconds: 600 s shows as
                // 10:00 and, after the seconds spent logging in and waiting, as 09:50 to 09:59.
                server.SetNewPlayerSpins(0, 600);
                LogIn(server);
                // The spins purchase offered by the popup goes through this shop, so billing must
                // be initialized before the spin.
                Assert.True(Engine.RunUntil(() => ((PirateKingsShop)JellyServiceLocator.PirateKingsShop).IsInitialized, 60f));
                // With zero spins, pressing the spin button opens the out-of-spins popup instead
                // of spinning.
                Program.Handle("click PirateKingsButton");
                var popup = GUIManager.Instance.OutOfSpinsPopup;
                Assert.True(Engine.RunUntil(() => popup.IsOpen, 30f));
                // Gives the popup two seconds to fill its countdown and amount texts before they
                // are read.
                Engine.RunSeconds(2f);
                Assert.Matches("09:5[0-9]", GetText(popup, "_spinWaitTime"));
                Assert.Equal("+100", GetText(popup, "_amount"));

                // The static flag makes the native store report every purchase as paid. The
                // finally block resets it even when an assertion fails.
                NativeStoreBillingEngine.AnswersPaid = true;
                try
                {
                    // Registers each receipt with the server as paid as billing progress events
                    // arrive, so the server credits the purchase.
                    PopupStoreTests.PayReceipts(server);
                    Program.Handle("click ConfirmButton");
                    // Zero spins plus the 100 bought gives exactly 100 in the player image once
                    // the server's answer is applied.
                    Assert.True(Engine.RunUntil(() => JellyServiceLocator.CkmClient.LatestPlayerImage.Spins == 100, 60f));
                    Assert.True(Engine.RunUntil(() => !popup.IsOpen, 30f));
                }
                finally
                {
                    NativeStoreBillingEngine.AnswersPaid = false;
                }
            }
        }

        /// <summary>
        /// params lets a caller pass no news or any number of items; the theft test passes one
        /// Steal item.
        /// </summary>
        private static BaseServerResponse NotEnoughCash(params NewsItem[] news)
        {
            return new BaseServerResponse { ErrorCode = ErrorCodeType.NotEnoughCash, News = news };
        }

        [Fact]
        public void NotEnoughCashOffersTheSmallestOutOfCashPackageCoveringTheMissingCash()
        {
            using (var server = GameServer.Start())
            {
                LogIn(server);
                Assert.True(Engine.RunUntil(() => ((PirateKingsShop)JellyServiceLocator.PirateKingsShop).IsInitialized, 60f));
                // CheckPurchaseResponse returns false for the failing response and opens the
                // out-of-cash popup. The offer must cover 100000 missing cash: cash_50000 falls
                // short, so the smallest covering package is cash_200000.
                Assert.False(OutOfCashPurchaseResponseUtil.CheckPurchaseResponse(NotEnoughCash(), 100000, PopupTrigger.None));
                var popup = GUIManager.Instance.OutOfCashPopup;
                Assert.True(Engine.RunUntil(() => popup.IsOpen, 30f));
                Assert.Equal("cash_200000", OutOfCashPurchaseResponseUtil.OutOfCashProduct.ID);
                // _amount is a TextMeshPro text, so it is read here directly rather than through
                // GetText, whose cast expects UnityEngine.UI.Text.
                var amount = (TMPro.TextMeshProUGUI)popup.GetType().GetField("_amount", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(popup);
                Assert.Equal("+200,000", amount.text);
            }
        }

        [Fact]
        public void NotEnoughCashAfterATheftShowsWhoStoleHowMuch()
        {
            using (var server = GameServer.Start())
            {
                LogIn(server);
                var theft = new NewsItem { Type = NewsType.Steal, ByWhom = new SimplePlayer { Name = "Blackbeard" }, StealData = new StealNewsData { StolenAmount = 12345 } };
                // The same NotEnoughCash failure, carrying a steal news item, opens the theft
                // popup instead of the package offer.
                Assert.False(OutOfCashPurchaseResponseUtil.CheckPurchaseResponse(NotEnoughCash(theft), 100000, PopupTrigger.None));
                Assert.True(Engine.RunUntil(() => Object.FindObjectOfType<PirateKings.Framework.Views.OutOfCashTheftPopupView>() != null, 30f));
                var view = Object.FindObjectOfType<PirateKings.Framework.Views.OutOfCashTheftPopupView>();
                var text = (UnityEngine.UI.Text)view.GetType().GetField("_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(view);
                // The view can exist before its text is set, so the test waits for a non-empty
                // text before comparing.
                Assert.True(Engine.RunUntil(() => text.text != "", 30f));
                // The 12345 stolen is shown with a dollar sign and a thousands separator, as
                // $12,345.
                Assert.Equal("Blackbeard stole $12,345 from you!", text.text);
                Program.Handle("click CloseButton");
                Assert.True(Engine.RunUntil(() => !PirateKings.Framework.Services.PopupManager.IsPopupOpened, 30f));
            }
        }

        [Fact]
        public void ACallAfterTheSessionExpiredShowsTheSessionExpiredPopupWhoseOkLogsInAgain()
        {
            using (var server = GameServer.Start())
            {
                LogIn(server);
                // the player logs in on another device: this session is no longer the server's
                using (var http = new System.Net.Http.HttpClient())
                {
                    // A login with the game's own device id, sent straight to the server, replaces
                    // the game's session. Wait blocks until the server has answered, so the game's
                    // next call already uses a stale token.
                    http.PostAsync(server.Address + "/Login/", new System.Net.Http.StringContent("{\"UDID\":\"" + SystemInfo.deviceUniqueIdentifier + "\"}")).Wait();
                }
                // Kept so the test can show that confirming the popup produced a new session
                // token.
                string token = LoginResponseContainer.LoginResponse.SessionToken;
                OpenSettings();
                // The language button makes the game call the server with the stale token. The
                // five-second wait lets the failing answer arrive and the popup open.
                Program.Handle("click LanguageButton");
                Program.Handle("wait 5");
                Assert.True(GUIManager.Instance.SessionExpiredPopup.IsOpen);
                Program.Handle("click ConfirmButton");
                // Ten seconds for the login that the confirm button starts to finish and store its
                // new token.
                Program.Handle("wait 10");
                Assert.NotEqual(token, LoginResponseContainer.LoginResponse.SessionToken);
            }
        }

        [Fact]
        public void TheSideMenusSettingsButtonOpensTheSettingsMenuWhoseCreditsButtonShowsVersionAndPlayerKey()
        {
            using (var server = GameServer.Start())
            {
                LogIn(server);
                OpenSettings();
                // No polling is needed here because OpenSettings ends with a one-second wait.
                Assert.True(Object.FindObjectOfType<SettingsMenu>() != null);
                Program.Handle("click CreditsButton");
                Assert.True(Engine.RunUntil(() => Object.FindObjectOfType<CreditsPopupView>() != null, 30f));
                // One engine step after the popup appears, so its version and key fields are
                // filled before being read.
                Engine.Step();
                Assert.Equal(SaveManager.RegularSecretKey, Object.FindObjectOfType<CreditsPopupView>().PlayerSecretKey);
                Assert.False(string.IsNullOrEmpty(Object.FindObjectOfType<CreditsPopupView>().GameVersion));
            }
        }

        /// <summary>
        /// The settings button sits in the side menu, so the tab must be opened first. The final
        /// wait lets the menu open before the caller looks for it.
        /// </summary>
        private static void OpenSettings()
        {
            Program.Handle("click SideMenuTab");
            Program.Handle("click SettingsButton");
            Program.Handle("wait 1");
        }

        /// <summary>
        /// Reads a private instance field by name and casts it to UnityEngine.UI.Text. A field that
        /// is missing, or of another text type, makes this throw.
        /// </summary>
        private static string GetText(object popup, string field)
        {
            var f = popup.GetType().GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            return ((UnityEngine.UI.Text)f.GetValue(popup)).text;
        }
    }
}
