/*
 * Binds a small context for the power-up store: singleton popup data and signals, the power-up
 * store views to their mediators, FakeLegacyInputManager as the input manager, and the buy-button
 * click signal to FakeBuyPowerupCommand. addCoreComponents swaps the command binder for Strange's
 * SignalCommandBinder so that signals can be bound to commands. FakeLegacyInputManager implements
 * ILegacyInputManager with members that do nothing.
 */
using System;
using UnityEngine;
using PirateKings.Input;
using PirateKings.Framework.Signals.Popups;
using PirateKings.Framework.DataTypes;
using PirateKings.Assets.Scripts.Framework.Signals.Powerups;
using PirateKings.Assets.Scripts.Framework.Views.Powerups;
using PirateKings.Assets.Scripts.Framework.Mediators.Powerups;
using PirateKings.Framework.Signals.Popups;
using strange.extensions.command.api;
using PirateKings.Assets.Scripts.Framework.Commands.Powerups;
using strange.extensions.command.impl;
using PirateKings.Framework.Mediators;
using PirateKings.Assets.Scripts.Framework.Contexts;

namespace PirateKings.Framework
{
	public class PowerupContext : BaseMvcsContext
	{
		public PowerupContext (MonoBehaviour view) : base (view, true)
		{
		}

		protected override void mapBindings ()
		{
			BindServices ();
			BindViewToMediators ();
			BindSignals ();
			BindSignalsToCommands ();
		}

		private void BindServices()
		{
			injectionBinder.Bind<EmptyPopupData> ().ToSingleton ();
			injectionBinder.Bind<PopupClosedSignal> ().ToSingleton ();
			injectionBinder.Bind<ILegacyInputManager> ().To<FakeLegacyInputManager> ().ToSingleton ();
		}

		private void BindViewToMediators()
		{
			MediationBinder.Bind<PowerupStoreView> ().To<PowerupStoreMediator> ();
			MediationBinder.Bind<PowerupStoreItemView> ().To<PowerupStoreItemMediator> ();
		}

		private void BindSignals()
		{
			injectionBinder.Bind<BuyPowerupButtonClickSignal> ().ToSingleton ();
		}

		private void BindSignalsToCommands()
		{
			commandBinder.Bind<BuyPowerupButtonClickSignal> ().To<FakeBuyPowerupCommand> ();
		}
		/// <summary>
		/// Core components are added before mapBindings runs, so commandBinder is already a
		/// SignalCommandBinder when BindSignalsToCommands binds a signal type.
		/// </summary>
		protected override void addCoreComponents ()
		{
			base.addCoreComponents ();
			injectionBinder.Unbind<ICommandBinder> ();
			injectionBinder.Bind<ICommandBinder> ().To<SignalCommandBinder> ();
		}
	}

	/// <summary>
	/// Every method is empty, apart from LockInput returning null.
	/// </summary>
	class FakeLegacyInputManager : ILegacyInputManager 
	{
		public event Action<SwipeDirection, float, float> OnSwipe;
		public event Action<InputMode> OnInputChange;
		public event Action<bool> OnModalChange;
		/// <summary>
		/// Never set, so it keeps the default InputMode value; none of the three events is ever
		/// raised.
		/// </summary>
		public InputMode CurrentInputMode { get; private set; }
		public bool Enabled { get; set; }
		/// <summary>
		/// Returns null rather than a lock object; UnlockInput ignores its argument, so passing
		/// that null back does nothing here.
		/// </summary>
		public InputLockObject LockInput (InputLockRequest inputLockRequest)
		{
			return null;
		}

		public void UnlockInput (InputLockObject inputLockObject)
		{
		}

		public void PrintInputLock ()
		{
		}

		public void SetModal (bool isUguiModal, params GameObject[] modal)
		{
		}

		public void SetModal (params GameObject[] modal)
		{
		}

		public void ClearModal ()
		{
		}

		public void SetRecursiveModal (params GameObject[] target)
		{
		}

		public void AddToModal (GameObject newObject, bool isUguiModal = false)
		{
		}

		public void RemoveFromModals (GameObject newObject, bool isUguiModal = false)
		{
		}
	}
}
