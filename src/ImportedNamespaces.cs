// Namespaces of the full game, and of the outside packages it ships with, that this part only imports: first-commit
// files name them in a `using` directive but use no type from them (their types are not part of this code).
// Declared empty so those directives resolve.

namespace Assets.Scripts.Framework.Abstract
{
}

namespace Assets.Scripts.Framework.Models.Inventory
{
}

namespace Assets.Scripts.Framework.ScriptableObjects
{
}

namespace Assets.Scripts.Framework.Services.AppProcess
{
}

namespace Assets.Scripts.Framework.Services.Models
{
}

namespace Assets.Scripts.Framework.Signals.Billing
{
}

namespace Assets.Scripts.Services.JellyTools.Auth.Implementation.Jelly.PreLogin
{
}

namespace HomeScene
{
}

namespace JellyTools.Billing.Verification.Helpers
{
}

namespace JellyTools.Config
{
}

namespace PirateKings.Alliance
{
}

namespace PirateKings.Analytics.FlowResult
{
}

namespace PirateKings.Assets.Framework.Views.ScrollList.Implementation
{
}

namespace PirateKings.Assets.Gui.Panels
{
}

namespace PirateKings.Assets.Scripts.Events
{
}

namespace PirateKings.Assets.Scripts.Framework.Abstract
{
}

namespace PirateKings.Assets.Scripts.Framework.Commands.Attribution
{
}

namespace PirateKings.Assets.Scripts.Framework.Commands.Chests
{
}

namespace PirateKings.Assets.Scripts.Framework.Commands.LadderRewards
{
}

namespace PirateKings.Assets.Scripts.Framework.Commands.PVP
{
}

namespace PirateKings.Assets.Scripts.Framework.Commands.Skin
{
}

namespace PirateKings.Assets.Scripts.Framework.Commands.Tornaments
{
}

namespace PirateKings.Assets.Scripts.Framework.DataTypes.OfferSystem
{
}

namespace PirateKings.Assets.Scripts.Framework.DataTypes.Powerups.Extensions
{
}

namespace PirateKings.Assets.Scripts.Framework.DataTypes.ShopProduct
{
}

namespace PirateKings.Assets.Scripts.Framework.Enums
{
}

namespace PirateKings.Assets.Scripts.Framework.Mediators.Minigame.MGAP_3Chests
{
}

namespace PirateKings.Assets.Scripts.Framework.Mediators.NavButtons
{
}

namespace PirateKings.Assets.Scripts.Framework.Mediators.Notifications
{
}

namespace PirateKings.Assets.Scripts.Framework.MiniGames.PackUntilFail
{
}

namespace PirateKings.Assets.Scripts.Framework.Models.BackendMessages
{
}

namespace PirateKings.Assets.Scripts.Framework.Models.ChallengesModel
{
}

namespace PirateKings.Assets.Scripts.Framework.Models.Chests
{
}

namespace PirateKings.Assets.Scripts.Framework.Models.Config
{
}

namespace PirateKings.Assets.Scripts.Framework.Models.Gifting
{
}

namespace PirateKings.Assets.Scripts.Framework.Models.Gifting.Backend_Messages
{
}

namespace PirateKings.Assets.Scripts.Framework.Models.Promotions
{
}

namespace PirateKings.Assets.Scripts.Framework.Models.Purchase
{
}

namespace PirateKings.Assets.Scripts.Framework.Models.Rewards
{
}

namespace PirateKings.Assets.Scripts.Framework.Models.Rewards.Chest
{
}

namespace PirateKings.Assets.Scripts.Framework.Services.FacebookIntegration
{
}

namespace PirateKings.Assets.Scripts.Framework.Services.MiniGames.AdventureCalendar
{
}

namespace PirateKings.Assets.Scripts.Framework.Services.MiniGames.Easter
{
}

namespace PirateKings.Assets.Scripts.Framework.Services.MiniGames.LootMiningAdventure
{
}

namespace PirateKings.Assets.Scripts.Framework.Services.Minigames.LootMiningAdventure
{
}

namespace PirateKings.Assets.Scripts.Framework.Signals.ChestsManager
{
}

namespace PirateKings.Assets.Scripts.Framework.Signals.FrameworkServices
{
}

namespace PirateKings.Assets.Scripts.Framework.Signals.Gameplay.Sprint
{
}

namespace PirateKings.Assets.Scripts.Framework.Signals.InviteMaties
{
}

namespace PirateKings.Assets.Scripts.Framework.Signals.LadderRewards
{
}

namespace PirateKings.Assets.Scripts.Framework.Signals.Login
{
}

namespace PirateKings.Assets.Scripts.Framework.Signals.MiniGames.LootMiningAdventure
{
}

namespace PirateKings.Assets.Scripts.Framework.Signals.MiniGames.PickUntilFail
{
}

namespace PirateKings.Assets.Scripts.Framework.Signals.Minigames.LootMiningAdventure
{
}

namespace PirateKings.Assets.Scripts.Framework.Signals.PVP
{
}

namespace PirateKings.Assets.Scripts.Framework.Signals.Skin
{
}

namespace PirateKings.Assets.Scripts.Framework.Signals.SkullBased
{
}

namespace PirateKings.Assets.Scripts.Framework.Utils
{
}

namespace PirateKings.Assets.Scripts.Framework.Views.AdventureCalendar
{
}

namespace PirateKings.Assets.Scripts.Framework.Views.Chests
{
}

namespace PirateKings.Assets.Scripts.Framework.Views.ChestsExpanded
{
}

namespace PirateKings.Assets.Scripts.Framework.Views.ChestsExpanded.Backend_Messages
{
}

namespace PirateKings.Assets.Scripts.Framework.Views.EasterEggHunt
{
}

namespace PirateKings.Assets.Scripts.Framework.Views.HudPopups
{
}

namespace PirateKings.Assets.Scripts.Framework.Views.Notification
{
}

namespace PirateKings.Assets.Scripts.Framework.Views.PiracyScrambler
{
}

namespace PirateKings.Assets.Scripts.Framework.Views.Stickers
{
}

namespace PirateKings.Assets.Scripts.Framework.Views.ThanksToFriend
{
}

namespace PirateKings.Assets.Scripts.Framework.Views.TwoShieldsGIft
{
}

namespace PirateKings.Assets.Scripts.Static.Variables
{
}

namespace PirateKings.Assets.Scripts.Utils.Analytics
{
}

namespace PirateKings.Assets.Scripts.Utils.CoroutineUtils
{
}

namespace PirateKings.Assets.Scripts.Web_Service.ServerObjects.Responses.Common
{
}

namespace PirateKings.Core
{
}

namespace PirateKings.Framework.AggregationServices
{
}

namespace PirateKings.Framework.Behaviours
{
}

namespace PirateKings.Framework.Commands.ChestsManager
{
}

namespace PirateKings.Framework.Configs
{
}

namespace PirateKings.Framework.Controllers.FeatureUnlocked
{
}

namespace PirateKings.Framework.CurrencyTypes
{
}

namespace PirateKings.Framework.DTOs.MiniGames
{
}

namespace PirateKings.Framework.DataTypes.Powerups
{
}

namespace PirateKings.Framework.Events
{
}

namespace PirateKings.Framework.GameElements.LectorAndShopOffers
{
}

namespace PirateKings.Framework.Mediators.Chests
{
}

namespace PirateKings.Framework.Mediators.Popup.MoreSweet
{
}

namespace PirateKings.Framework.Models
{
}

namespace PirateKings.Framework.Models.FeatureUnlocked
{
}

namespace PirateKings.Framework.Root
{
}

namespace PirateKings.Framework.Services.Byteplus
{
}

namespace PirateKings.Framework.Services.PopupsService
{
}

namespace PirateKings.Framework.Services.UserData
{
}

namespace PirateKings.Framework.Signals.BI
{
}

namespace PirateKings.Framework.Signals.Boosters
{
}

namespace PirateKings.Framework.Signals.Daily
{
}

namespace PirateKings.Framework.Signals.MiniGames.PickUntilFail
{
}

namespace PirateKings.Framework.Signals.Scramble
{
}

namespace PirateKings.Framework.Signals.Wallets
{
}

namespace PirateKings.Framework.SignalsAndCommands
{
}

namespace PirateKings.Framework.SocialWrap
{
}

namespace PirateKings.Framework.Utils
{
}

namespace PirateKings.Framework.WheelsGame
{
}

namespace PirateKings.Game.Analytics
{
}

namespace PirateKings.Game.Piggyback
{
}

namespace PirateKings.GamplayServices.Input
{
}

namespace PirateKings.LoadingScreen
{
}

namespace PirateKings.Manager
{
}

namespace PirateKings.Managers.Audio
{
}

namespace PirateKings.MiniGames
{
}

namespace PirateKings.Server
{
}

namespace PirateKings.Server.CKMDataClasses.MessageDefs
{
}

namespace PirateKings.Services
{
}

namespace PirateKings.SettingsController
{
}

namespace PirateKings.Utilities
{
}

namespace PirateKings.Utility
{
}

namespace PirateKingsConfigurationEditor
{
}

namespace SimpleRequests
{
}

namespace UI.Lobby
{
}

namespace FacebookGraph
{
}

namespace JellyTools.Facebook.Utils
{
}

namespace JellyTools.Firebase.Crashlytics
{
}

namespace Metrics
{
}

namespace UserTracking
{
}

namespace JellyTools.Jobs
{
}

namespace Ixlarel.Assets
{
}

namespace Ixlarel.Assets.SubpackageSystem
{
}

namespace CI.TQClient
{
}

namespace MobileCore
{
}

namespace XftWeapon
{
}

namespace UMM.Models
{
}

namespace gameui
{
}

namespace Assets.Scripts.Framework.Commands.LeagueConfiguration
{
}

namespace Assets.Scripts.Statistics
{
}

namespace PirateKings.Assets.Scripts.Framework.Audio
{
}

namespace PirateKings.Assets.Scripts.Framework.Commands.Incentives
{
}

namespace PirateKings.Assets.Scripts.Framework.Commands.MenuAssets
{
}

namespace PirateKings.Assets.Scripts.Framework.Commands.OtherPlayerIsland
{
}

namespace PirateKings.Assets.Scripts.Framework.Commands.Popups
{
}

namespace PirateKings.Assets.Scripts.Framework.Commands.TemporaryReward
{
}

namespace PirateKings.Assets.Scripts.Framework.Commands.Tournaments
{
}

namespace PirateKings.Assets.Scripts.Framework.Contexts.BinderHelpers
{
}

namespace PirateKings.Assets.Scripts.Framework.Controls
{
}

namespace PirateKings.Assets.Scripts.Framework.Enums.QuestAndChallenges
{
}

namespace PirateKings.Assets.Scripts.Framework.Managers
{
}

namespace PirateKings.Assets.Scripts.Framework.Mediators.Indicators
{
}

namespace PirateKings.Assets.Scripts.Framework.Mediators.MiniGames.MGRS
{
}

namespace PirateKings.Assets.Scripts.Framework.Mediators.Tournaments.FillEventManager
{
}

namespace PirateKings.Assets.Scripts.Framework.Models.Leaderboard
{
}

namespace PirateKings.Assets.Scripts.Framework.Models.Leaderboard.LadderRewards.Backend_Messages
{
}

namespace PirateKings.Assets.Scripts.Framework.Models.PirateQuests.DataTypes
{
}

namespace PirateKings.Assets.Scripts.Framework.Models.PlayerModels
{
}

namespace PirateKings.Assets.Scripts.Framework.Models.Powerups
{
}

namespace PirateKings.Assets.Scripts.Framework.Models.Rewards.Temporary_Reward
{
}

namespace PirateKings.Assets.Scripts.Framework.Models.Tournaments.Tokens
{
}

namespace PirateKings.Assets.Scripts.Framework.Services.Decorator.Old
{
}

namespace PirateKings.Assets.Scripts.Framework.Signals.Gameplay.Attack
{
}

namespace PirateKings.Assets.Scripts.Framework.Signals.Incentive
{
}

namespace PirateKings.Assets.Scripts.Framework.Signals.Leaderboard
{
}

namespace PirateKings.Assets.Scripts.Framework.Signals.MenuAssets
{
}

namespace PirateKings.Assets.Scripts.Framework.Signals.MiniGames.EasterEggHunt
{
}

namespace PirateKings.Assets.Scripts.Framework.Signals.StartPack
{
}

namespace PirateKings.Assets.Scripts.Framework.Views.HudPopups.UlimitedSpins
{
}

namespace PirateKings.Assets.Scripts.Framework.Views.MiniGames.LootMiningAdventure
{
}

namespace PirateKings.Assets.Scripts.Framework.Views.PremiumStore
{
}

namespace PirateKings.Assets.Scripts.Framework.Views.SemiStart
{
}

namespace PirateKings.Assets.Scripts.Framework.Views.Tournaments.FillEventManager
{
}

namespace PirateKings.Assets.Scripts.Framework.Views.Tutorial
{
}

namespace PirateKings.Assets.Scripts.Framework.Views.WheelBets
{
}

namespace PirateKings.Assets.Scripts.GUI.Popup
{
}

namespace PirateKings.Assets.Scripts.GUI.Popups.MessagePopups
{
}

namespace PirateKings.Assets.Scripts.GUI.Views
{
}

namespace PirateKings.Assets.Scripts.Game.Powerups
{
}

namespace PirateKings.Assets.Scripts.Game.Wheel
{
}

namespace PirateKings.Framework.Audio
{
}

namespace PirateKings.Framework.Commands.FriendsConnector
{
}

namespace PirateKings.Framework.Commands.MiniGames
{
}

namespace PirateKings.Framework.Commands.Powerups
{
}

namespace PirateKings.Framework.Configs.MultiWheel
{
}

namespace PirateKings.Framework.DataTypes.Gifting
{
}

namespace PirateKings.Framework.DataTypes.Promo_Popup
{
}

namespace PirateKings.Framework.DataTypes.ShareData
{
}

namespace PirateKings.Framework.Mediators.IncentiveVideo
{
}

namespace PirateKings.Framework.Mediators.Indicators
{
}

namespace PirateKings.Framework.Models.Friends
{
}

namespace PirateKings.Framework.Models.Leaderboard
{
}

namespace PirateKings.Framework.Models.MiniGames
{
}

namespace PirateKings.Framework.Models.PlayerModels.PirateModels
{
}

namespace PirateKings.Framework.Models.Powerups
{
}

namespace PirateKings.Framework.Models.Tournaments
{
}

namespace PirateKings.Framework.Models.Tutorial
{
}

namespace PirateKings.Framework.Services.Decorators
{
}

namespace PirateKings.Framework.Services.MiniGames
{
}

namespace PirateKings.Framework.Signals.MiniGame
{
}

namespace PirateKings.Framework.Signals.Minigames
{
}

namespace PirateKings.Framework.Signals.PromotionalFilmSignals
{
}

namespace PirateKings.Framework.Views.FriendsConnect.SearchView
{
}

namespace PirateKings.Framework.Views.IncentiveVideo
{
}

namespace PirateKings.Framework.Views.Indicators
{
}

namespace PirateKings.Framework.Views.Player
{
}

namespace PirateKings.Framework.Views.Popups
{
}

namespace PirateKings.Framework.Views.Popups.PromoPopup
{
}

namespace PirateKings.GUI.Components
{
}

namespace PirateKings.GUI.Popups.WheelView
{
}

namespace PirateKings.Game.PirateKingsServer
{
}

namespace PirateKings.Game.Tournaments.Views
{
}

namespace PirateKings.Game.WheelOfFortune
{
}

namespace PirateKings.GameTypes.Cash
{
}

namespace PirateKings.InAppPurchase.Promo
{
}

namespace PirateKings.Input.MonoHelpers
{
}

namespace PirateKings.Network
{
}

namespace PirateKings.UI.Coupons.Offerwall
{
}

namespace UnityEngine.Purchasing
{
}
