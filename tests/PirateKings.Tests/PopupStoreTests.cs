using GameServerStandIn;
using JellyTools;
using PirateKings.Framework.Views;
using PirateKings.Host;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;
using System.Linq;
using JellyTools.Billing;
using JellyTools.Billing.Misc;
using PirateKings.InAppPurchase;
using JellyTools.Billing.Engines.NativeStoreEngine;
using PirateKings.Framework.Services.Billing;
using PirateKings.Assets.Scripts.Framework.DataTypes.Billing;
using PirateKings.Assets.Scripts.Framework.DataTypes.Powerups;
using PirateKings.Assets.Scripts.Framework.Views.PremiumStore;

namespace PirateKings.Tests
{
    /// <summary>Popups, CRM promo popups, the store and in-app purchases, reached from the running game.</summary>
    public class PopupStoreTests : EngineTest
    {
        public PopupStoreTests()
        {
            // xUnit builds a new instance per test, so saved player prefs are reloaded before
            // every test here.
            SaveManager.LoadPlayerPrefs();
        }

        /// <summary>
        /// Unlike the other classes' LogIn, this one leaves the tutorial state as saved. It then
        /// runs five seconds so the game settles.
        /// </summary>
        private static void LogIn(GameServer server)
        {
            StartTests.LogInAsGuest(server);
            Engine.RunSeconds(5f);
        }

        /// <summary>The server takes the app store's receipts as paid (the store answers paid on the test's own call).</summary>
        internal static PirateKingsShop PayReceipts(GameServer server)
        {
            var shop = (PirateKingsShop)JellyServiceLocator.PirateKingsShop;
            // Handlers can only be attached to the billing manager once the shop has initialized.
            Assert.True(Engine.RunUntil(() => shop.IsInitialized, 60f));
            // Every progress event registers its receipt, whatever the state. The handler stays
            // attached for the rest of the server's session.
            shop.BillingManager.ProductProgressUpdatedEvent += args => server.RegisterPaidReceipt(args.TransactionProduct.ReceiptData);
            return shop;
        }

        /// <summary>
        /// Buys spins_100 as a store purchase and returns its result, or null if none arrives
        /// within 60 seconds. states receives each progress state in the order the billing manager
        /// reports it.
        /// </summary>
        internal static BuyProductResultType? Buy(GameServer server, System.Collections.Generic.List<PurchaseProgressStateType> states, bool serverDown = false)
        {
            var shop = (PirateKingsShop)JellyServiceLocator.PirateKingsShop;
            Assert.True(Engine.RunUntil(() => shop.IsInitialized, 60f));
            shop.BillingManager.ProductProgressUpdatedEvent += args =>
            {
                states.Add(args.ProgressState);
                // The receipt is registered only once the store reports success. With serverDown
                // the server is stopped right after, so the verification call that follows cannot
                // connect.
                if (args.ProgressState == PurchaseProgressStateType.PurchaseSuccessful)
                {
                    server.RegisterPaidReceipt(args.TransactionProduct.ReceiptData);
                    if (serverDown) server.Stop();
                }
            };
            var item = shop.GetPremiumItemByInternalId("spins_100");
            BuyProductResultType? result = null;
            // BuyProduct answers through a promise; Then stores the result when it resolves, which
            // the loop below polls for.
            shop.BuyProduct(new BuyProductRequest(item.ExternalId, item.ID, PurchaseTriggerType.Store)).Then(r => { result = r; });
            // The RunUntil result is not checked here, so a timeout returns null and leaves the
            // callers' assertions to fail.
            Engine.RunUntil(() => result != null, 60f);
            return result;
        }

        [Fact]
        public void TheTopBarsStoreListsTheShopsItemsAndAnItemClickedEndsCanceledUnpaid()
        {
            using (var server = GameServer.Start())
            {
                LogIn(server);
                var shop = (PirateKingsShop)JellyServiceLocator.PirateKingsShop;
                var states = new System.Collections.Generic.List<PurchaseProgressStateType>();
                string transaction = null;
                // Keeps the last event's ExtraInfo, which the final assertion uses as the
                // transaction id.
                shop.BillingManager.ProductProgressUpdatedEvent += args => { states.Add(args.ProgressState); transaction = args.TransactionProduct.ExtraInfo; };

                Program.Handle("click StoreButton");
                Program.Handle("wait 2");
                var items = Object.FindObjectsOfType<PremiumStoreItemView>().Select(i => i.name).ToList();
                // The find order of views is not fixed, so names are sorted first. cash_200000
                // sorts before cash_50000 because 2 precedes 5.
                Assert.Equal(new[] { "cash_200000", "cash_50000", "spins_100", "spins_250" }, items.OrderBy(i => i));
                // AnswersPaid is not set in this test, so the store cancels the purchase and
                // nothing reaches the server.
                Program.Handle("click cash_50000");
                Program.Handle("wait 2");

                Assert.Equal(PurchaseProgressStateType.PurchaseCanceled, states.Last());
                Assert.DoesNotContain("Purchase", server.ReceivedCalls);
                // the ended transaction is not kept in the saved data
                Assert.Equal(string.Empty, shop.GetInternalIdByTransactionId(transaction));
            }
        }

        [Fact]
        public void APaidPurchaseWhoseServerCheckCannotConnectIsNotVerified()
        {
            NativeStoreBillingEngine.AnswersPaid = true;
            try
            {
                using (var server = GameServer.Start())
                {
                    LogIn(server);
                    var states = new System.Collections.Generic.List<PurchaseProgressStateType>();
                    // Passing true stops the server after the store reports payment, so the
                    // purchase cannot succeed.
                    Assert.NotEqual(BuyProductResultType.Success, Buy(server, states, true));
                    // VerificationSuccess never appears among the recorded states once the server
                    // check cannot connect.
                    Assert.DoesNotContain(PurchaseProgressStateType.VerificationSuccess, states);
                }
            }
            finally
            {
                NativeStoreBillingEngine.AnswersPaid = false;
            }
        }
    

        [Fact]
        public void TheBackKeyClosesTheTopPopup()
        {
            using (var server = GameServer.Start())
            {
                LogIn(server);
                // With no popup open, the back key opens the exit popup rather than quitting.
                Engine.PressKey(KeyCode.Escape);
                Assert.True(Engine.RunUntil(() => Object.FindObjectOfType<ExitApplicationPopupView>() != null, 30f));
                // Lets the exit popup finish opening before the second key press, which must close
                // it.
                Engine.RunSeconds(2f);
                Engine.PressKey(KeyCode.Escape);
                Assert.True(Engine.RunUntil(() => Object.FindObjectOfType<ExitApplicationPopupView>() == null, 30f));
                Assert.False(PirateKings.Framework.Services.PopupManager.IsPopupOpened);
                // The second press only closes the popup; the engine is not asked to quit.
                Assert.False(Engine.IsQuitting);
            }
        }
    

        [Fact]
        public void BillingStartsAtLoginWithTheServersPremiumItemsAndTheirStoreProducts()
        {
            using (var server = GameServer.Start())
            {
                LogIn(server);
                var shop = (PirateKingsShop)JellyServiceLocator.PirateKingsShop;
                Assert.True(Engine.RunUntil(() => shop.IsInitialized, 60f));
                var item = shop.GetPremiumItemByInternalId("spins_100");
                // The item's ID maps back to the external id spins_100, which must also be among
                // the shop's product ids and store products.
                Assert.Equal("spins_100", shop.GetExternalIdByInternalId(item.ID));
                Assert.Contains(item.ExternalId, shop.ProductIds);
                Assert.True(shop.DoesShopProductExistByExternalId(item.ExternalId));
                // A formatted price is present once the store has returned its product data.
                Assert.False(string.IsNullOrEmpty(shop.GetFormattedPriceByExternalId(item.ExternalId)));
            }
        }
    

        /// <summary>The player (past the tutorial) leaves the game for a while and comes back: the game logs him in again.</summary>
        private static void LogInAgain(GameServer server)
        {
            // Written before the pause, so the session that logs in again is past the tutorial.
            // Zero seconds pass on the server's clock.
            PlayerPrefs.SetInt("TutorialState", (int)TutorialManager.TutorialState.Ended);
            PowerupsChallengesTournamentsTests.ComeBackLater(server, 0);
        }

        /// <summary>
        /// Collects every message Unity logs from this call on. The handler stays attached, so the
        /// list keeps growing until the test ends.
        /// </summary>
        private static System.Collections.Generic.List<string> Log()
        {
            var log = new System.Collections.Generic.List<string>();
            Application.logMessageReceived += (message, trace, type) => log.Add(message);
            return log;
        }

        [Fact]
        public void AfterASecondLoginTheQueuedPromoPopupShowsAndItsButtonActs()
        {
            using (var server = GameServer.Start())
            {
                LogIn(server);
                // The first session shows no promo popup; the queued ones wait for a later login.
                Assert.Null(Object.FindObjectOfType<PromoPopupView>());
                LogInAgain(server);
                // Logging starts after the second login so the list holds only what the promo
                // popup's button does.
                var log = Log();

                Assert.True(Engine.RunUntil(() => Object.FindObjectOfType<PromoPopupView>() != null, 30f));
                Program.Handle("wait 2");
                Program.Handle("click PromoButton");
                // The promo button's action shows up in the log as an OpenURL message naming its
                // address.
                Assert.Contains(log, m => m.Contains("OpenURL: https://example.org/pirate-kings"));
            }
        }

        [Fact]
        public void AfterALoginAgainAStoreItemClickedIsBoughtOnceNotAlsoByTheFormerSessionsStore()
        {
            using (var server = GameServer.Start())
            {
                LogIn(server);
                LogInAgain(server);
                int started = 0;
                ((PirateKingsShop)JellyServiceLocator.PirateKingsShop).BillingManager.ProductProgressUpdatedEvent += args => started += args.ProgressState == PurchaseProgressStateType.PurchaseStart ? 1 : 0;
                // The promo popup of the second session is closed first, then the store is opened
                // from the top bar.
                Program.Handle("click PromoCloseButton");
                Program.Handle("click StoreButton");
                Program.Handle("click spins_100");
                Program.Handle("wait 2");
                Assert.Equal(1, started);
            }
        }

        [Fact]
        public void AClosedPromoPopupGivesWayToTheNextQueued()
        {
            using (var server = GameServer.Start())
            {
                LogIn(server);
                LogInAgain(server);
                var purchases = new System.Collections.Generic.List<string>();
                ((PirateKingsShop)JellyServiceLocator.PirateKingsShop).BillingManager.ProductProgressUpdatedEvent += args => purchases.Add(args.ProgressState + " " + args.TransactionProduct.ProductId);
                Program.Handle("click PromoCloseButton");
                // Closing popup A lets the next queued popup, B, show within the wait.
                Program.Handle("wait 2");
                // popup B, the in-app purchase, shows: its button buys its item
                Program.Handle("click PromoButton");
                // AnswersPaid is not set here, so the purchase started by popup B's button ends
                // canceled.
                Assert.True(Engine.RunUntil(() => purchases.Contains("PurchaseCanceled spins_250"), 30f));
            }
        }

        [Fact]
        public void APromoPopupWhoseImageFailsToLoadIsSkippedForTheNext()
        {
            using (var server = GameServer.Start())
            {
                // The first campaign's image points at a file the server doesn't have, so its
                // content fails to load.
                server.PromoCampaigns[0]["ContentImageURL"] = server.Address + "/PromoImages/missing.png";
                LogIn(server);
                LogInAgain(server);

                // The game's trace log text is matched exactly as it is written.
                Assert.True(Engine.RunUntil(() => JellyServiceLocator.TraceLogManager.GetLog().Contains("Recived Promo popup: Content is null"), 30f));
                Assert.True(Engine.RunUntil(() => Object.FindObjectOfType<PromoPopupView>() != null, 30f));
                // With the first campaign skipped, the popup that shows comes from the in-app
                // purchase campaign.
                Assert.Equal(global::Assets.Scripts.Web_Service.ServerObjects.PromotionalPopupType.InAppPurchase, JellyServiceLocator.PromoService.SourceDataPopupB.PromotionalPopupType);
            }
        }

        [Fact]
        public void TheStoresSpecialOfferBundlePaidIsCreditedAndItsChestAnimationEndsThePurchase()
        {
            NativeStoreBillingEngine.AnswersPaid = true;
            try
            {
                using (var server = GameServer.Start())
                {
                    LogIn(server);
                    // Receipts are registered as paid, so the server credits the bundle.
                    var shop = PayReceipts(server);
                    long cash = JellyServiceLocator.CkmClient.LatestPlayerImage.Cash;
                    Program.Handle("click StoreButton");
                    Program.Handle("wait 2");
                    Program.Handle("click SpecialOfferPurchaseButton");

                    Assert.True(Engine.RunUntil(() => JellyServiceLocator.SpecialOfferBundleBundleDataManager.IsOneTimeOfferBought, 60f));
                    // The bundle adds 50000 cash to the amount read before the purchase.
                    Assert.Equal(cash + 50000, JellyServiceLocator.CkmClient.LatestPlayerImage.Cash);
                    // Input stays off while the chest animation plays; it returns to All once the
                    // animation ends the purchase.
                    Assert.Equal(PirateKings.Input.InputMode.None, JellyServiceLocator.InputManager.CurrentInputMode);
                    Assert.True(Engine.RunUntil(() => JellyServiceLocator.InputManager.CurrentInputMode == PirateKings.Input.InputMode.All, 30f));
                }
            }
            finally
            {
                NativeStoreBillingEngine.AnswersPaid = false;
            }
        }

        [Fact]
        public void APromoPopupsBundleTheServerRejectsShowsTheFailureToastThatHidesAfterItsTime()
        {
            NativeStoreBillingEngine.AnswersPaid = true;
            try
            {
                using (var server = GameServer.Start())
                {
                    // Moving the SpecialBundleSale campaign to the front of the list makes it the
                    // first promo popup after the second login.
                    var bundle = server.PromoCampaigns.First(c => (string)c["PromotionalPopupType"] == "SpecialBundleSale");
                    server.PromoCampaigns.Remove(bundle);
                    server.PromoCampaigns.Insert(0, bundle);
                    LogIn(server);
                    LogInAgain(server);
                    long cash = JellyServiceLocator.CkmClient.LatestPlayerImage.Cash;
                    Assert.True(Engine.RunUntil(() => Object.FindObjectOfType<PromoPopupView>() != null, 30f));
                    Program.Handle("wait 2");
                    // The store answers paid, but no receipt is registered with the server here,
                    // so the server's Purchase check rejects the bundle.
                    Program.Handle("click PromoButton");

                    var toast = Object.FindObjectOfType<PopupManagerView>();
                    var flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
                    // The toast's text and animator are private fields of PopupManagerView, read
                    // by reflection.
                    var text = (TMPro.TextMeshProUGUI)typeof(PopupManagerView).GetField("_textMessageText", flags).GetValue(toast);
                    var animator = (Animator)typeof(PopupManagerView).GetField("_textMessageAnimator", flags).GetValue(toast);
                    Assert.True(Engine.RunUntil(() => text.text == PirateKingStrings.SimpleTextPopup.PurchaseFailure, 60f));
                    // The hide trigger is not set when the failure text first appears. After 2.5
                    // more seconds it is, so the toast hides within that time.
                    Assert.False(animator.IsTriggerSet("hide_text_message"));
                    Engine.RunSeconds(2.5f);
                    Assert.True(animator.IsTriggerSet("hide_text_message"));
                    // A rejected purchase leaves the cash unchanged, even though the Purchase call
                    // reached the server.
                    Assert.Equal(cash, JellyServiceLocator.CkmClient.LatestPlayerImage.Cash);
                    Assert.Contains("Purchase", server.ReceivedCalls);
                }
            }
            finally
            {
                NativeStoreBillingEngine.AnswersPaid = false;
            }
        }

        [Fact]
        public void APaidPowerupIsCreditedByTheServerAndSwitchesOnInTheGame()
        {
            NativeStoreBillingEngine.AnswersPaid = true;
            try
            {
                using (var server = GameServer.Start())
                {
                    LogIn(server);
                    // the sixth login's popup B is the Powerups campaign: its button opens the powerup store
                    for (int login = 2; login <= 6; login++) LogInAgain(server);
                    // The powerup store needs the powerup manager ready before its items can be
                    // bought.
                    Assert.True(Engine.RunUntil(() => JellyServiceLocator.PowerupManager.IsInitialized, 60f));
                    PayReceipts(server);
                    PowerupType? activated = null;
                    JellyServiceLocator.PowerupManager.PowerupActivated += type => activated = type;
                    // Closing popup A lets popup B, the Powerups campaign, show; its button opens
                    // the powerup store.
                    Program.Handle("click PromoCloseButton");
                    Program.Handle("wait 2");
                    Program.Handle("click PromoButton");
                    Program.Handle("wait 2");
                    // The store item for the cash multiplier is clicked by its object name.
                    Program.Handle("click powerup_cashmultiplier");

                    Assert.True(Engine.RunUntil(() => activated != null, 60f));
                    Assert.Equal(PowerupType.CashMultiplier, activated);
                    Assert.True(JellyServiceLocator.PowerupManager.IsPowerupActive(activated.Value));
                }
            }
            finally
            {
                NativeStoreBillingEngine.AnswersPaid = false;
            }
        }

        [Fact]
        public void AStoreItemBoughtPaidIsCreditedAndItsNextClickOffersItsUpsale()
        {
            NativeStoreBillingEngine.AnswersPaid = true;
            try
            {
                using (var server = GameServer.Start())
                {
                    LogIn(server);
                    var shop = PayReceipts(server);
                    long cash = JellyServiceLocator.CkmClient.LatestPlayerImage.Cash;
                    Program.Handle("click StoreButton");
                    Program.Handle("click cash_50000");
                    // Polls until the server's credit of 50000 reaches the player image.
                    Assert.True(Engine.RunUntil(() => JellyServiceLocator.CkmClient.LatestPlayerImage.Cash == cash + 50000, 60f));
                    // After the purchase the shop maps cash_50000 to its upsale product,
                    // cash_500000.
                    Assert.Equal("cash_500000", shop.TryGetUpsaleIdByInternalId("cash_50000"));

                    // The wait lets the first purchase finish before the store is opened again, so
                    // the second click of cash_50000 opens the upsale popup.
                    Program.Handle("wait 3");
                    Program.Handle("click StoreButton");
                    Program.Handle("click cash_50000");
                    Assert.True(Engine.RunUntil(() => Object.FindObjectOfType<PirateKings.Assets.Scripts.Framework.Views.Popups.UpsalePopupView>() != null, 30f));
                }
            }
            finally
            {
                NativeStoreBillingEngine.AnswersPaid = false;
            }
        }
    }
}
