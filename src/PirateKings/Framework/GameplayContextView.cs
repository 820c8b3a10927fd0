/*
 * Scene entry point for the main gameplay context. It holds public references to scene objects
 * (managers, wheel views, cameras, sprite and icon configs), which are set in the Unity inspector.
 * In Awake it creates and starts a GameplayContext with itself as the view, and in Unity's Start
 * it calls the context's InitializeOnStart.
 */
using UnityEngine;
using PirateKings.Framework.Views;
using PirateKings.GUI.MainMenu;
using PirateKings.Game.LuckyWheels;
using PirateKings.Framework.GameElements;
using PirateKings.Managers;
using PirateKingsConfigurationEditor;
using PirateKings.Assets.Scripts.Managers;
using PirateKings.Game.Tournaments.Views;
using PirateKings.Framework.GameElements.LectorAndShopOffers;
using PirateKings.Framework.DataTypes;
using PirateKings.Framework.Services.Decorators;
using PirateKings.Framework.Signals.MiniGame;
using PirateKings.Assets.Scripts.Framework.Services;
using PirateKings.Assets.Scripts.Framework.DataTypes.Powerups;
using PirateKings.Assets.Scripts.Framework.Contexts;
using PirateKings.Assets.Scripts.Framework.Views.TopWoodBar;
using PirateKings.Assets.Scripts.GUI.IslandShop;

namespace PirateKings.Framework
{
	/// <summary>
	/// The Pirate Kings Entry point for MVCS Context.
	/// </summary>
	public class GameplayContextView : strange.extensions.context.impl.ContextView
	{
		public MainMenuController MainMenuController;
		public PowerupFxManager PowerupFxManager;
		public AttackFxManager AttackFxManager;
		public StealFxManager StealFxManager;
		public PirateKingsClientInputManagerConfiguration InputManagerConfig;
		public PowerUpTypeToSprite[] PowerupSpritesConfig;
		public TopWoodBarView TopWoodBarView;
		public OtherPlayerIslandManager OtherPlayerIslandManager;
		public PremiumStoreFxManager PremiumStoreFxManager;
		public WheelSegmentEconomyToIcon[] WheelEconomyIcons;
		public IslandShop IslandShop;
		public Sprite CashWheelCampaignIcon;
		public PirateKings.Framework.Services.TournamentsFxManager TournamentsFxManager;

		public Button PirateKingsButton;

		//The wheel view
		public PirateKingWheelView WheelView;
		public PirateKingsSpinBetControlsView BetControlsView;

		//Cameras
		public Camera GameWorldCamera;
		public Services.PirateKingsWheelPowerupsDecorator WheelPowerupsDecorator;
		public Camera GuiCamera; //should be used only for pointer selection
		public Camera TkCamera;  //should be used to attach TK component
		public Camera FxCamera;
		public GuiRaycastServiceData[] GuiRaycastServiceData;
		/// <summary>
		/// Typed reference kept alongside the inherited context field, because InitializeOnStart is
		/// called on this concrete type.
		/// </summary>
		private GameplayContext _context;

		/// <summary>
		/// Starts up the main game play context for the Pirate Kings Game
		/// </summary>
		private void Awake ()
		{
			_context = new GameplayContext (this);
			// The context is stored in the inherited field before Start, so the ContextView base
			// already holds it while the context starts up.
			context = _context;
			_context.Start ();
		}

		/// <summary>
		/// Unity runs Start after Awake on the scene's active objects, so InitializeOnStart sees
		/// what those Awake methods have set up.
		/// </summary>
		private void Start ()
		{
			_context.InitializeOnStart ();
		}
	}
}
