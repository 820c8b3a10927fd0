using JellyTools;
using PirateKings.Assets.Scripts.Framework.Mediators.Gifting;
using PirateKings.Assets.Scripts.Framework.Views.Gifting;
using PirateKings.Assets.Scripts.Framework.Views.TopWoodBar;
using PirateKings.Assets.Scripts.GUI.TopWoodBar;
using PirateKings.Assets.Scripts.GUI.TopWoodBar.Gifts;
using PirateKings.Framework.Mediators.Gifting;
using PirateKings.Framework.Views.Gifting;
using UnityEngine;

namespace PirateKings.Assets.Scripts.Framework.Contexts
{
	/// <summary>
	/// The context of the gift screen's content (under the top wood bar): mediates the gift screen, its collect tab
	/// and each gift. The gifting services are cross-context (GiftingBinderHelper); the gameplay objects the
	/// mediators use are taken from the gameplay context.
	/// </summary>
	public class ClaimGiftsTopBarContentContext : BaseMvcsContext
	{
		public ClaimGiftsTopBarContentContext(MonoBehaviour view) : base(view, false)
		{
		}

		protected override void MapBindings()
		{
			var gameplayContext = JellyServiceLocator.GameplayContext;
			// the wood bar is injected again here (a bound value is): its view comes along
			injectionBinder.Bind<TopWoodBarView>().ToValue(gameplayContext.GetInstance<TopWoodBarView>()).ToSingleton();
			injectionBinder.Bind<ITopWoodBar>().ToValue(gameplayContext.GetInstance<ITopWoodBar>()).ToSingleton();
			injectionBinder.Bind<GameManager>().ToValue(gameplayContext.GetInstance<GameManager>()).ToSingleton();
			injectionBinder.Bind<SlotMachine>().ToValue(gameplayContext.GetInstance<SlotMachine>()).ToSingleton();

			MediationBinder.Bind<GiftsView>().To<GiftsMediator>();
			MediationBinder.Bind<ClaimGiftsView>().To<ClaimGiftsMediator>();
			MediationBinder.Bind<GiftForClaimView>().To<GiftForClaimMediator>();
			injectionBinder.Bind<GiftBoxImageLoader>().To<GiftBoxImageLoader>();
			MediationBinder.Bind<SendGiftsView>().To<SendGiftsMediator>();
		}
	}
}
