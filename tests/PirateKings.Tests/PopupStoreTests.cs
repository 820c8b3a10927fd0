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
            StartTests.LogInAsGuest(server);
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
    

        internal static BuyProductResultType? Buy(GameServer server, System.Collections.Generic.List<PurchaseProgressStateType> states, bool serverDown = false)
        {
            var shop = (PirateKingsShop)JellyServiceLocator.PirateKingsShop;
            Assert.True(Engine.RunUntil(() => shop.IsInitialized, 60f));
            shop.BillingManager.ProductProgressUpdatedEvent += args =>
            {
                states.Add(args.ProgressState);
                if (args.ProgressState == PurchaseProgressStateType.PurchaseSuccessful)
                {
                    server.RegisterPaidReceipt(args.TransactionProduct.ReceiptData);
                    if (serverDown) server.Stop();
                }
            };
            var item = shop.GetPremiumItemByInternalId("spins_100");
            BuyProductResultType? result = null;
            shop.BuyProduct(new BuyProductRequest(item.ExternalId, item.ID, PurchaseTriggerType.Store)).Then(r => { result = r; });
            Engine.RunUntil(() => result != null, 60f);
            return result;
        }

        [Fact]
        public void BuyingAProductTheStoreAnswersUnpaidEndsCanceledWithoutAServerCheck()
        {
            using (var server = GameServer.Start())
            {
                LogIn(server);
                var states = new System.Collections.Generic.List<PurchaseProgressStateType>();
                var shop = (PirateKingsShop)JellyServiceLocator.PirateKingsShop;
                string transaction = null;
                shop.BillingManager.ProductProgressUpdatedEvent += args => transaction = args.TransactionProduct.ExtraInfo;
                Assert.Equal(BuyProductResultType.Canceled, Buy(server, states));
                Assert.DoesNotContain("Purchase", server.ReceivedCalls);
                // the ended transaction is not kept in the saved data
                Assert.Equal(string.Empty, shop.GetInternalIdByTransactionId(transaction));
            }
        }

        [Fact]
        public void BuyingAProductTheStoreAnswersPaidIsVerifiedByTheServerAndCredited()
        {
            NativeStoreBillingEngine.AnswersPaid = true;
            try
            {
                using (var server = GameServer.Start())
                {
                    LogIn(server);
                    int spins = JellyServiceLocator.CkmClient.LatestPlayerImage.Spins;
                    var states = new System.Collections.Generic.List<PurchaseProgressStateType>();
                    Assert.Equal(BuyProductResultType.Success, Buy(server, states));
                    Assert.Contains(PurchaseProgressStateType.VerificationSuccess, states);
                    Assert.Equal(spins + 100, JellyServiceLocator.CkmClient.LatestPlayerImage.Spins);
                }
            }
            finally
            {
                NativeStoreBillingEngine.AnswersPaid = false;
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
                    Assert.NotEqual(BuyProductResultType.Success, Buy(server, states, true));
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
                Engine.PressKey(KeyCode.Escape);
                Assert.True(Engine.RunUntil(() => Object.FindObjectOfType<ExitApplicationPopupView>() != null, 30f));
                Engine.RunSeconds(2f);
                Engine.PressKey(KeyCode.Escape);
                Assert.True(Engine.RunUntil(() => Object.FindObjectOfType<ExitApplicationPopupView>() == null, 30f));
                Assert.False(PirateKings.Framework.Services.PopupManager.IsPopupOpened);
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
                Assert.Equal("pk.spins.100", shop.GetExternalIdByInternalId(item.ID));
                Assert.Contains(item.ExternalId, shop.ProductIds);
                Assert.True(shop.DoesShopProductExistByExternalId(item.ExternalId));
                Assert.False(string.IsNullOrEmpty(shop.GetFormattedPriceByExternalId(item.ExternalId)));
            }
        }
    

        [Fact]
        public void APromoPopupsButtonDoesItsTypesAction()
        {
            using (var server = GameServer.Start())
            {
                LogIn(server);
                var shop = (PirateKingsShop)JellyServiceLocator.PirateKingsShop;
                Assert.True(Engine.RunUntil(() => shop.IsInitialized, 60f));
                var log = new System.Collections.Generic.List<string>();
                Application.logMessageReceived += (message, trace, type) => log.Add(message);
                var purchases = new System.Collections.Generic.List<string>();
                shop.BillingManager.ProductProgressUpdatedEvent += args => purchases.Add(args.ProgressState + " " + args.TransactionProduct.ProductId);
                var click = JellyServiceLocator.GameplayContext.GetInstance<PirateKings.Framework.Signals.Popups.PromoPopupButtonClickSignal>();

                click.Dispatch(new PirateKings.Framework.DataTypes.PromoPopupClickData { PopupType = global::Assets.Scripts.Web_Service.ServerObjects.PromotionalPopupType.Redirect, ExtraData = "https://example.org/promo" });
                click.Dispatch(new PirateKings.Framework.DataTypes.PromoPopupClickData { PopupType = global::Assets.Scripts.Web_Service.ServerObjects.PromotionalPopupType.InAppPurchase, PremiumItemId = "spins_100", PromotionId = "p1" });
                Engine.RunSeconds(2f);

                Assert.Contains(log, m => m.Contains("OpenURL: https://example.org/promo"));
                Assert.Contains("PurchaseCanceled pk.spins.100", purchases);
            }
        }
    

        private static void SetPromo(GameServer server, string contentImage)
        {
            // a player who finished the tutorial on an earlier run (promo popups wait until it ends)
            PlayerPrefs.SetInt("TutorialState", (int)TutorialManager.TutorialState.Ended);
            server.PromoImages["content.png"] = System.Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNk+M9QDwADhgGAWjR9awAAAABJRU5ErkJggg==");
            server.PromoImages["button.png"] = server.PromoImages["content.png"];
            server.PromoPopupA = new Newtonsoft.Json.Linq.JObject
            {
                ["PromotionId"] = "promo1",
                ["PromotionalPopupType"] = "Redirect",
                ["ExtraData"] = "https://example.org/promo",
                ["ContentImageURL"] = server.Address + "/PromoImages/" + contentImage,
                ["ActionButtonImageURL"] = server.Address + "/PromoImages/button.png",
            };
        }

        private static void ShowPromoA()
        {
            var show = JellyServiceLocator.GameplayContext.GetInstance<PirateKings.Framework.Signals.Popups.ShowPromoPopupSignal>();
            show.PopupToShow = PirateKings.Framework.DataTypes.PromoPopupSerialNumberType.PopupA;
            show.Dispatch();
        }

        [Fact]
        public void ACrmPromoPopupWhoseImageFailsToLoadIsSkippedAndShownOnceItsImagesLoad()
        {
            using (var server = GameServer.Start())
            {
                SetPromo(server, "later.png");
                LogIn(server);
                bool failed = false;
                JellyServiceLocator.GameplayContext.GetInstance<PirateKings.Framework.Signals.Popups.FailedToLoadPromoPopup>().AddListener(popup => failed = true);
                ShowPromoA();
                Assert.True(Engine.RunUntil(() => failed, 30f));
                Engine.RunSeconds(2f);
                Assert.Null(Object.FindObjectOfType<PromoPopupView>());
                Assert.False(PirateKings.Framework.Services.PopupManager.IsPopupOpened);

                server.PromoImages["later.png"] = server.PromoImages["content.png"];
                ShowPromoA();
                Assert.True(Engine.RunUntil(() => Object.FindObjectOfType<PromoPopupView>() != null, 30f));
                Assert.True(PirateKings.Framework.Services.PopupManager.IsPopupOpened);
            }
        }

        private static Newtonsoft.Json.Linq.JObject Bundle(string id)
        {
            return Newtonsoft.Json.Linq.JObject.Parse("{PremiumItemID:'" + id + "',ExternalId:'pk." + id + "',IsOneTimeOffer:true,BundleItems:[{Valuable:'Cash',Amount:50000},{Valuable:'Spins',Amount:30}]}");
        }

        [Fact]
        public void TheStoresSpecialOfferBundlePaidIsCreditedAndItsChestAnimationEndsThePurchase()
        {
            NativeStoreBillingEngine.AnswersPaid = true;
            try
            {
                using (var server = GameServer.Start())
                {
                    server.SpecialOfferPremiumPackage = Bundle("bundle_offer");
                    LogIn(server);
                    var shop = (PirateKingsShop)JellyServiceLocator.PirateKingsShop;
                    Assert.True(Engine.RunUntil(() => shop.IsInitialized, 60f));
                    shop.BillingManager.ProductProgressUpdatedEvent += args => server.RegisterPaidReceipt(args.TransactionProduct.ReceiptData);
                    long cash = JellyServiceLocator.CkmClient.LatestPlayerImage.Cash;
                    Object.FindObjectOfType<TopBarStoreButton>().OnButtonClicked();
                    Engine.RunSeconds(2f);
                    Object.FindObjectOfType<PirateKings.Assets.Scripts.Framework.Views.PremiumStore.PremiumStoreView>().OnSpecialOfferPurchaseButtonClick();

                    Assert.True(Engine.RunUntil(() => JellyServiceLocator.SpecialOfferBundleBundleDataManager.IsOneTimeOfferBought, 60f));
                    Assert.Equal(cash + 50000, JellyServiceLocator.CkmClient.LatestPlayerImage.Cash);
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
                    SetPromo(server, "content.png");
                    server.PromoPopupA["PromotionalPopupType"] = "SpecialBundleSale";
                    server.PromoPopupA["ExtraData"] = "bundle_promo";
                    server.PromoPopupA["PromoPopupBundleOffer"] = Bundle("bundle_promo");
                    LogIn(server);
                    long cash = JellyServiceLocator.CkmClient.LatestPlayerImage.Cash;
                    ShowPromoA();
                    Assert.True(Engine.RunUntil(() => Object.FindObjectOfType<PromoPopupView>() != null, 30f));
                    Object.FindObjectOfType<PromoPopupView>().ButtonClickHandler();

                    var toast = Object.FindObjectOfType<PopupManagerView>();
                    var flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
                    var text = (TMPro.TextMeshProUGUI)typeof(PopupManagerView).GetField("_textMessageText", flags).GetValue(toast);
                    var animator = (Animator)typeof(PopupManagerView).GetField("_textMessageAnimator", flags).GetValue(toast);
                    Assert.True(Engine.RunUntil(() => text.text == PirateKingStrings.SimpleTextPopup.PurchaseFailure, 60f));
                    Assert.False(animator.IsTriggerSet("hide_text_message"));
                    Engine.RunSeconds(2.5f);
                    Assert.True(animator.IsTriggerSet("hide_text_message"));
                    Assert.Equal(cash, JellyServiceLocator.CkmClient.LatestPlayerImage.Cash);
                    Assert.Contains("Purchase", server.ReceivedCalls);
                }
            }
            finally
            {
                NativeStoreBillingEngine.AnswersPaid = false;
            }
        }
    }
}
