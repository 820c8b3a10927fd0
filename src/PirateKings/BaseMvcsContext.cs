using System;
using System.Collections.Generic;
using PirateKings.Assets.Scripts.Framework.Services;
using PirateKings.Framework;
using strange.extensions.command.api;
using strange.extensions.command.impl;
using strange.extensions.context.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.injector.api;
using strange.extensions.mediation.api;
using UnityEngine;

namespace PirateKings
{
	/// <summary>
	/// Base of the game's Strange contexts: signal based commands, a MapBindings hook,
	/// null-safe instance lookups and a list of the services the context owns.
	/// The services a context lists are disposed when a newer context of the same kind maps its bindings
	/// (a relogin reloads the preloader and maps the prelogin services again); the game keeps using a
	/// context's services after its scene is unloaded, so they are not disposed with the context view.
	/// </summary>
	public class BaseMvcsContext : MVCSContext, IStrangeBaseContext
	{
		private static readonly Dictionary<Type, BaseMvcsContext> _latestContexts = new Dictionary<Type, BaseMvcsContext>();

		private readonly List<Type> _disposables = new List<Type>();
		private readonly Dictionary<Type, IInjectionBinding> _disposableBindings = new Dictionary<Type, IInjectionBinding>();

		public BaseMvcsContext(MonoBehaviour view) : base(view)
		{
		}

		public BaseMvcsContext(MonoBehaviour view, bool autoMapping) : base(view, autoMapping)
		{
		}

		#region Binders

		public ICommandBinder CommandBinder
		{
			get { return commandBinder; }
		}

		public IEventDispatcher EventDispatcher
		{
			get { return dispatcher; }
		}

		public IMediationBinder MediationBinder
		{
			get { return mediationBinder; }
		}

		public ICrossContextInjectionBinder InjectionBinder
		{
			get { return injectionBinder; }
		}

		#endregion

		#region Strange overrides

		protected override void addCoreComponents()
		{
			base.addCoreComponents();
			injectionBinder.Unbind<ICommandBinder>();
			injectionBinder.Bind<ICommandBinder>().To<SignalCommandBinder>().ToSingleton();
		}

		protected override void mapBindings()
		{
			base.mapBindings();

			BaseMvcsContext previous;
			Type contextType = GetType();
			if (_latestContexts.TryGetValue(contextType, out previous) && previous != this)
			{
				previous.DisposeServices();
			}
			_latestContexts[contextType] = this;

			MapBindings();
		}

		/// <summary>
		/// The context's bindings; called once when the context starts.
		/// </summary>
		protected virtual void MapBindings()
		{
		}

		#endregion

		#region Instances

		/// <summary>
		/// The instance bound to T, or default when T isn't bound (callers test for null).
		/// </summary>
		public T GetInstance<T>()
		{
			if (injectionBinder.GetBinding<T>() == null)
			{
				return default(T);
			}
			return injectionBinder.GetInstance<T>();
		}

		/// <summary>
		/// The instance bound to T under name, or default when there is no such binding.
		/// </summary>
		public T GetInstance<T>(object name)
		{
			if (injectionBinder.GetBinding<T>(name) == null)
			{
				return default(T);
			}
			return injectionBinder.GetInstance<T>(name);
		}

		#endregion

		#region Owned services

		/// <summary>
		/// Lists the service bound to T as owned by this context: it gets InitializeOnStart (when it asks for it)
		/// and is disposed when a newer context of this kind maps its bindings.
		/// </summary>
		public void AddToDisposablesList<T>()
		{
			Type type = typeof(T);
			if (!_disposables.Contains(type))
			{
				_disposables.Add(type);
			}
			_disposableBindings[type] = injectionBinder.GetBinding<T>();
		}

		/// <summary>
		/// Called by the context view's Start: lets the listed services that initialize on start do so.
		/// </summary>
		public void InitializeOnStart()
		{
			foreach (object service in GetListedServices())
			{
				var initializedOnStart = service as IInitializedOnStartService;
				if (initializedOnStart != null)
				{
					initializedOnStart.InitializeOnStart();
				}
			}
		}

		private void DisposeServices()
		{
			foreach (object service in GetListedServices())
			{
				var disposable = service as IDisposable;
				if (disposable != null)
				{
					Debugger.Log(string.Format("{0} disposing {1}", GetType().Name, service.GetType().Name));
					disposable.Dispose();
				}
			}
			_disposables.Clear();
			_disposableBindings.Clear();
		}

		private List<object> GetListedServices()
		{
			var services = new List<object>();
			foreach (Type type in _disposables)
			{
				IInjectionBinding binding;
				_disposableBindings.TryGetValue(type, out binding);
				// only the service this context bound: a newer context may have rebound the type
				if (binding == null || injectionBinder.GetBinding(type, null) != binding)
				{
					continue;
				}
				object service = injectionBinder.GetInstance(type);
				if (service != null && !services.Contains(service))
				{
					services.Add(service);
				}
			}
			return services;
		}

		#endregion
	}
}
